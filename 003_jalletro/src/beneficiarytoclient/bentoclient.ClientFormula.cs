/*
 * Reads two XML files, beneficiary rows from tcXmlFile and request rows from tcReqXmlfile, and
 * collects every ISIN and parent ISIN they name. Those ISINs, and any under an active CLRATE
 * restriction, are deleted from REQ_ISIN. A three-part UNION query, scoped by the user's branch or
 * family lists, then loads account rows, and a CLEARHOLD quantity is computed for each from its
 * holding, pledge, collateral, margin and pending columns. The beneficiary rows are then walked in
 * rate order, and each is given a GREQUIRED quantity charged against the CLEARHOLD value budget of
 * its ISIN, with the request row's GALLOTEE or GREQAMOUNT able to override it. Everything runs on
 * the shared connection in loLdcommon; any failure closes that connection, sets gcErrormessage and
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace beneficiarytoclient
{
    public partial class bentoclient
    {
        /// <summary>
        /// Builds the beneficiary report. Returns BENEFICIARY_DETAILS (the first XML file with
        /// GREQUIRED filled), ORIGINALDATA (the request file as read) and USERLOCKEDHOLDING (query
        /// rows with CLEARHOLD), or null with gcErrormessage set. Deletes rows from REQ_ISIN as a
        /// side effect.
        /// </summary>
        public DataSet bentocliformula(DateTime tdFinupto, Int16 tnIncludefobal, DateTime tdEffectivedate, int tnIgnorefirmnumber, int tnProductselection, int tnProductcode, int tnClearbalance, DateTime tdHoldingupto, double tnHaircut, DateTime tdPoadate, DateTime tdPayoutdate, ldclasslibrary loLdcommon, string tcFilepath, string tcXmlFile, string tcReqXmlfile, string tcDematdetails, int tnIgnorevalfactor, double tnIgnoreamount, double tnStockholddr, string tcFirmFilter, Boolean tlRequested, int tnAngleselection, int tnExcludeMutualfund, int tnPoaEffectivedate, DateTime tdPoaEffectivedate, int tnIncludemargin, int tnIncludecollateral, int tnAddPurchasehaircut, int tnExcludespanfortimes, int tnOnlyFinance, int tnIgnorepursales,int tnValfactorfirst,int tnTransfermodeclearance, DateTime tdSpandate,Boolean tlMargintopledge)
        {
            // Filled by the union query, given CLEARHOLD and percentage values per row, and added
            // to the result as USERLOCKEDHOLDING without being copied.
            DataTable mIspdatatable = new DataTable();
            DataSet mydataset = new DataSet();
            // One command from the shared connection runs both DELETE statements in turn. Its
            // parameters and ArrayBindCount are reset between them because settings from the first
            // run stay on the command.
            OracleCommand loCommand = loLdcommon.gcConn.CreateCommand();
            // Declared outside the try block so the catch block can log whichever statement text
            // was assigned to it last.
            string lcSqlstatement = string.Empty;

            // Failures in reading the XML, setting keys, running SQL or converting column values
            // all end in the single catch below, which returns null.
            try
            {
                // Validations
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // The connection is not open here, so nothing is closed.
                    loLdcommon.gcErrormessage = "Please login in order to run this report!";
                    return null;
                }

                // The firm filter is checked only when tnIgnorefirmnumber is 1, and an empty or
                // null filter stops the report before any file or table is touched.
                if (tnIgnorefirmnumber == 1)
                {
                    if (String.IsNullOrEmpty(tcFirmFilter))
                    {
                        loLdcommon.gcErrormessage = "Please select atleast one firm in the email settings to run this report!";
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        return null;
                    }
                }
                if (tnIgnorefirmnumber == 1)
                {
                    if (String.IsNullOrEmpty(tcFirmFilter))
                    {
                        loLdcommon.gcErrormessage = "Please select atleast one firm in the email settings to run this report!";
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        return null;
                    }
                }

                // Only tcXmlFile is checked; a missing tcReqXmlfile throws in XmlReader.Create and
                // ends in the catch block.
                if (!File.Exists(tcXmlFile))
                {
                    // The message names the full path that was checked, so a wrong folder in
                    // tcFilepath or tcXmlFile shows up here.
                    loLdcommon.gcErrormessage = "XML File with the name " + tcXmlFile + " does not exist";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
            
                // Beneficiary rows are read into larsDatatable1, and each gets a GREQUIRED
                // quantity. Request rows are read into larsDatatable2, which is used only for key
                // lookups and returned unchanged as ORIGINALDATA.
                DataTable larsDatatable1 = new DataTable();
                DataTable larsDatatable2 = new DataTable();

                XmlReaderSettings loXmlsettings = new XmlReaderSettings();
                // DTDs are skipped and no resolver is set, so reading the files does not pull in
                // external content.
                loXmlsettings.DtdProcessing = DtdProcessing.Ignore;
                loXmlsettings.XmlResolver = null;
                // The table starts with no columns, so the file has to carry its own schema for
                // ReadXml to build the columns GISINCODE, GCLRATE, GVALFACTOR and the rest that
                // are read below.
                using (XmlReader loXmlreader = XmlReader.Create(tcXmlFile, loXmlsettings))
                {
                    larsDatatable1.ReadXml(loXmlreader);
                }
                // The same settings apply to the request file. If this file is missing or
                // malformed, XmlReader.Create or ReadXml throws and the method returns null
                // through the catch block.
                using (XmlReader loXmlreader = XmlReader.Create(tcReqXmlfile, loXmlsettings))
                {
                    larsDatatable2.ReadXml(loXmlreader);
                }

                // Find on this table takes its values in key order: GFIRMNUMBER first, then
                // GDEMATNUMBER.
                larsDatatable2.PrimaryKey = new DataColumn[] {larsDatatable2.Columns["GFIRMNUMBER"], larsDatatable2.Columns["GDEMATNUMBER"]};

                // Keeps first-seen order and uses IndexOf for duplicates, so the cost of building
                // it grows with the square of the distinct ISIN count. The order has no effect on
                // the DELETE.
                List<string> isinlist = new List<string>();
                // Runs over the file order before sorting. GREQUIRED is reset here so that the
                // sorted copy made below carries the zero into every row.
                for (int larsRow = 0; larsRow <= larsDatatable1.Rows.Count - 1; larsRow++)
                {
                    // Every row starts at 0 so rows the allocation skips still report a required
                    // quantity.
                    larsDatatable1.Rows[larsRow]["GREQUIRED"] = 0;
                    // Collects each ISIN and each non-empty parent ISIN once, in first-seen order;
                    // these are the keys deleted from REQ_ISIN below.
                    int index = isinlist.IndexOf(Convert.ToString(larsDatatable1.Rows[larsRow]["GISINCODE"]));
                    // An ISIN is added only if it is not already listed. A GISINCODE that is empty
                    // or DBNull becomes an empty string and is still listed.
                    if (index < 0)
                        isinlist.Add(Convert.ToString(larsDatatable1.Rows[larsRow]["GISINCODE"]));

                    // A row's parent ISIN is added too, so the DELETE also removes REQ_ISIN rows
                    // for parent codes that appear in no row's GISINCODE.
                    if (!string.IsNullOrEmpty(Convert.ToString(larsDatatable1.Rows[larsRow]["GPARENTISIN"])))
                    {
                        index = isinlist.IndexOf(Convert.ToString(larsDatatable1.Rows[larsRow]["GPARENTISIN"]));
                        if (index < 0)
                            isinlist.Add(Convert.ToString(larsDatatable1.Rows[larsRow]["GPARENTISIN"]));
                    }
                }

                // The list is empty only when the first file has no rows, since every row adds its
                // GISINCODE.
                if (isinlist.Count() == 0)
                {
                    loLdcommon.gcErrormessage = "No data found in isin table";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }

                // The allocation below walks rows in this order, so higher GCLRATE rows, and
                // higher GVALFACTOR rows when that is sorted on, draw on the ISIN budget first;
                // angle 50 groups by GANGLE before that. Sorting DefaultView does not reorder
                // Rows, so ToTable replaces the table with a sorted copy.
                if (tnAngleselection == 50)
                {
                    // Under angle 50, tnValfactorfirst decides whether GVALFACTOR sits between
                    // GANGLE and GCLRATE in the sort order. Rows with equal GANGLE are then
                    // ordered by factor first only when the flag is nonzero.
                    if (tnValfactorfirst == 0)
                    {
                        larsDatatable1.DefaultView.Sort = "GANGLE,GCLRATE desc";
                        larsDatatable1 = larsDatatable1.DefaultView.ToTable();
                    }
                    else
                    {
                        larsDatatable1.DefaultView.Sort = "GANGLE,GVALFACTOR desc,GCLRATE desc";
                        larsDatatable1 = larsDatatable1.DefaultView.ToTable();
                    }
                }
                else
                {
                    // Outside angle 50 both settings sort by valuation factor, then rate.
                    if (tnValfactorfirst == 0)
                    {
                        larsDatatable1.DefaultView.Sort = "GVALFACTOR desc,GCLRATE desc";
                        larsDatatable1 = larsDatatable1.DefaultView.ToTable();
                    }
                    else
                    {
                        larsDatatable1.DefaultView.Sort = "GVALFACTOR desc,GCLRATE desc";
                        larsDatatable1 = larsDatatable1.DefaultView.ToTable();
                    }
                }

                // One DELETE runs per list entry through Oracle array binding; ArrayBindCount has
                // to equal the length of the bound array.
                OracleParameter p3 = new OracleParameter("X", OracleDbType.Char, 12, ParameterDirection.Input);
                lcSqlstatement = "DELETE FROM REQ_ISIN WHERE ISINCODE = :X";
                loCommand.CommandText = lcSqlstatement;
                loCommand.CommandType = CommandType.Text;
                loCommand.BindByName = true;
                // Example: three distinct ISINs set ArrayBindCount to 3 and bind a three-element
                // array, so the server runs the DELETE three times in one round trip.
                loCommand.ArrayBindCount = Convert.ToInt32(isinlist.Count());
                p3.Value = isinlist.ToArray();
                // Clearing first leaves X as the only parameter bound when the statement runs.
                loCommand.Parameters.Clear();
                OracleParameter q3 = loCommand.Parameters.Add(p3);
                // ISINs that match no REQ_ISIN row delete nothing and raise no error.
                loCommand.ExecuteNonQuery();

                // Removes REQ_ISIN rows whose ISIN has a CLRATE restriction still in force; a null
                // todate counts as open-ended because sysdate+1 is always later than sysdate.
                loCommand.CommandText = "delete from REQ_ISIN where exists (select x from rmss.isinrestrict where isin = ISINCODE and request = 'CLRATE' and nvl(todate,sysdate+1) > =sysdate)";
                loCommand.Parameters.Clear();
                // ArrayBindCount stays set on the command between statements, so it is cleared
                // before running one without parameters.
                loCommand.ArrayBindCount = 0;
                // This statement has no bind variables, so it runs once, with the cleared
                // parameter list and an array bind count of zero.
                loCommand.CommandType = CommandType.Text;
                int Rec5 = loCommand.ExecuteNonQuery();

                // Each scope string starts empty. They stay empty unless the branch rules below
                // fill them, and the query treats empty as no scope.
                string popwhereclause = string.Empty;
                string whereclause = string.Empty;
                string repfacwhere = string.Empty;
                string rmfacwhere = string.Empty;
                string branchwhere = string.Empty;
                string familyalias = string.Empty;
                string custodianrepfacwhere = string.Empty;
                string custodianrmfacwhere = string.Empty;
                // Branch scoping applies only to branch IDs starting with "5" other than "5001".
                // An empty gcBranchid makes Substring throw, which ends in the catch block.
                if (loLdcommon.gcBranchid.Substring(0, 1) == "5")
                {
                    // Branch 5001, and every branch ID that does not start with "5", skip the
                    // block below and leave all scope strings empty.
                    if (loLdcommon.gcBranchid != "5001")
                    {
                        // gnSubho equal to 1 builds parenthesised lists from gaSubbranchho. Any
                        // other value uses the single gcBranchcode, quoted but without
                        // parentheses.
                        if (loLdcommon.gnSubho == 1)
                        {
                            int i;
                            branchwhere = "(";
                            custodianrepfacwhere = "(";
                            custodianrmfacwhere = "(";
                            whereclause = "(";
                            repfacwhere = "(";
                            rmfacwhere = "(";
                            popwhereclause = "(";
                            // Builds a parenthesised IN list and stops at the first blank entry.
                            // Example: {"A","B",""} gives "( 'A', 'B')".
                            for (i = 0; i <= loLdcommon.gaSubbranchho.Length - 1; i++)
                            {
                                // SqlQuote doubles single quotes so each value stays inside its
                                // literal.
                                popwhereclause = popwhereclause + " '" + SqlQuote(loLdcommon.gaSubbranchho[i]) + "'";
                                whereclause = whereclause + " '" + SqlQuote(loLdcommon.gaSubbranchho[i]) + "'";
                                rmfacwhere = rmfacwhere + " '" + SqlQuote(loLdcommon.gaSubbranchho[i]) + "'";
                                repfacwhere = repfacwhere + " '" + SqlQuote(loLdcommon.gaSubbranchho[i]) + "'";
                                custodianrmfacwhere = custodianrmfacwhere + " '" + SqlQuote(loLdcommon.gaSubbranchho[i]) + "'";
                                custodianrepfacwhere = custodianrepfacwhere + " '" + SqlQuote(loLdcommon.gaSubbranchho[i]) + "'";
                                branchwhere = branchwhere + " '" + SqlQuote(loLdcommon.gaSubbranchho[i]) + "'";

                                // A comma is added only when a next entry exists and is not blank.
                                // A blank next entry closes the list and ends the loop, so entries
                                // after it are ignored. Example: {"A", "", "C"} gives "( 'A')".
                                if ((i + 1) <= (loLdcommon.gaSubbranchho.Length - 1))
                                {
                                    if (loLdcommon.gaSubbranchho[i + 1].Trim() != String.Empty)
                                    {
                                        popwhereclause = popwhereclause + ",";
                                        whereclause = whereclause + ",";
                                        rmfacwhere = rmfacwhere + ",";
                                        repfacwhere = repfacwhere + ",";
                                        custodianrmfacwhere = custodianrmfacwhere + ",";
                                        custodianrepfacwhere = custodianrepfacwhere + ",";
                                        branchwhere = branchwhere + ",";
                                    }
                                    else
                                    {
                                        popwhereclause = popwhereclause + ")";
                                        whereclause = whereclause + ")";
                                        rmfacwhere = rmfacwhere + ")";
                                        repfacwhere = repfacwhere + ")";
                                        custodianrmfacwhere = custodianrmfacwhere + ")";
                                        custodianrepfacwhere = custodianrepfacwhere + ")";
                                        branchwhere = branchwhere + ")";
                                        break;
                                    }
                                }
                            }
                            // Closes the list when the loop reached the end of the array without
                            // meeting a blank entry. Example: {"A", "B"} leaves "( 'A', 'B'"
                            // before this line. Only popwhereclause is closed here.
                            if (!popwhereclause.EndsWith(")")) popwhereclause = popwhereclause + ")";

                            // Setting any one of these seven filter flags makes the query match on
                            // rm_sub_broker_code against the gaSubbranchcode list instead of
                            // matching on rm_branch_code against the branch list. The same
                            // seven-flag test is repeated at each UNION part, so all parts use the
                            // same choice.
                            if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1))
                            {
                                i = 0;
                                familyalias = familyalias + "(";

                                for (i = 0; i <= loLdcommon.gaSubbranchcode.Length - 1; i++)
                                {
                                    // Every branch of this chain appends the same quoted
                                    // gaSubbranchcode value, so which filter flag is set does not
                                    // change the text of the list.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                        familyalias = familyalias + " '" + SqlQuote(loLdcommon.gaSubbranchcode[i]) + "'";
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                        familyalias = familyalias + " '" + SqlQuote(loLdcommon.gaSubbranchcode[i]) + "'";
                                    else if (loLdcommon.gnDealerfilter == 1)
                                        familyalias = familyalias + " '" + SqlQuote(loLdcommon.gaSubbranchcode[i]) + "'";
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                        familyalias = familyalias + " '" + SqlQuote(loLdcommon.gaSubbranchcode[i]) + "'";
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                        familyalias = familyalias + " '" + SqlQuote(loLdcommon.gaSubbranchcode[i]) + "'";
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                        familyalias = familyalias + " '" + SqlQuote(loLdcommon.gaSubbranchcode[i]) + "'";
                                    else
                                        familyalias = familyalias + " '" + SqlQuote(loLdcommon.gaSubbranchcode[i]) + "'";
                                    // This follows the same stopping rule as the branch list. A
                                    // blank next entry closes the list with ")" and ends the loop,
                                    // so entries after the first blank are left out.
                                    if ((i + 1) <= (loLdcommon.gaSubbranchcode.Length - 1))
                                    {
                                        if (loLdcommon.gaSubbranchcode[i + 1].Trim() != String.Empty)
                                        {
                                            familyalias = familyalias + ",";
                                        }
                                        else
                                        {
                                            familyalias = familyalias + ")";
                                            break;
                                        }
                                    }
                                }
                                // Closes the family list when the loop ran through the whole
                                // gaSubbranchcode array without finding a blank entry.
                                if (!familyalias.EndsWith(")")) familyalias = familyalias + ")";
                            }
                        }
                        else
                        {
                            // A single-branch user gets the quoted branch code alone, with no
                            // parentheses, in every scope string.
                            popwhereclause = "'" + SqlQuote(loLdcommon.gcBranchcode) + "'";
                            whereclause = "'" + SqlQuote(loLdcommon.gcBranchcode) + "'";
                            rmfacwhere = "'" + SqlQuote(loLdcommon.gcBranchcode) + "'";
                            repfacwhere = "'" + SqlQuote(loLdcommon.gcBranchcode) + "'";
                            custodianrmfacwhere = "'" + SqlQuote(loLdcommon.gcBranchcode) + "'";
                            custodianrepfacwhere = "'" + SqlQuote(loLdcommon.gcBranchcode) + "'";
                            branchwhere = "'" + SqlQuote(loLdcommon.gcBranchcode) + "'";
                        }
                    }
                }
                // An unscoped user has no branch or family list; "(null)" keeps the SQL valid and
                // matches no account in the scope predicates.
                if (popwhereclause == string.Empty) popwhereclause = "(null)";
                // When no family filter flag is set, familyalias is never built and becomes
                // "(null)". The flag tests below then pick the branch list, so this value is not
                // used.
                if (familyalias == string.Empty) familyalias = "(null)";
                // The select list is kept in sqlstr so all three UNION parts share the same
                // columns, which UNION requires.
                lcSqlstatement = "SELECT prod_Popenjt.franchise_id,branch_Id,branch_id acc_branch_code,";
                lcSqlstatement += "prod_customer.customer_id,prod_customer.cust_account_no,";
                lcSqlstatement += "nvl(crm_relation_mn.rm_letter_name,'---------- NIL ----------') rm_letter_name,";
                lcSqlstatement += "nvl(crm_relation_mn.rm_target_group,'-----------------NO ASSIGNED RM----------------') groupcode,";
                lcSqlstatement += "nvl(crm_relation_mn.rm_branch_code,' ') rm_branch_code,";
                lcSqlstatement += "nvl(crm_relation_mn.rm_relation_code,' ') rm_relation_code,";
                lcSqlstatement += "nvl(crm_relation_mn.rm_sub_broker_code,' ') familyheadid,";
                lcSqlstatement += "nvl(prod_family_mn.person_id,' ') familyheadshortname,";
                lcSqlstatement += "nvl(prod_family_mn.fh_person_name_long,' ') familyheadlongname,";
                lcSqlstatement += "nvl(alt_address_mn.cresidencephone1,' ') tel1,";
                lcSqlstatement += "nvl(alt_address_mn.cresidencephone2,' ') tel2,";
                lcSqlstatement += "' ' cstatus,";
                lcSqlstatement += "nvl(alt_address_mn21.state_name,' ') cresidencestatename,";
                lcSqlstatement += "nvl(alt_address_mn.cresidencepin,' ') cresidencepin,";
                lcSqlstatement += "nvl(alt_address_mn.cstatuscode,' ') cstatuscode,";
                lcSqlstatement += "nvl(prod_popenjt.client_id_no,' ') client_id_no,";
                lcSqlstatement += "nvl(prod_popenjt.poa_owner_name,' ') poa_owner_name,";
                lcSqlstatement += "nvl(prod_popenjt.acjointfirstname,' ') acjointfirstname,";
                lcSqlstatement += "nvl(prod_popenjt.nri,'0') nri,";
                lcSqlstatement += "nvl(prod_popenjt.acjointsecondname,' ') acjointsecondname,";
                lcSqlstatement += "nvl(alt_address_mn.raddress1,' ') raddress1,";
                lcSqlstatement += "nvl(alt_address_mn.raddress2,' ') raddress2,";
                lcSqlstatement += "nvl(alt_address_mn.raddress3,' ') raddress3,";
                lcSqlstatement += "nvl(alt_address_mn.rcity,' ') rcity,";
                lcSqlstatement += "nvl(state_maintenance_mn.state_name,' ') state_name,";
                lcSqlstatement += "nvl(alt_address_mn.rpincode,' ') rpincode,";
                lcSqlstatement += "nvl(crm_relation_mn.rm_branch_code,' ') acjointrmbranch,";
                lcSqlstatement += "nvl(crm_relation_mn.rm_relation_code,' ') acjointrm,";
                lcSqlstatement += "nvl(prod_popenjt.acjointholding,'1') acjointholding,";
                lcSqlstatement += "nvl(crm_relation_mn.rm_sub_broker_code,'No RM') acjointrmbroker,";
                lcSqlstatement += "nvl(acjointrmdetail.rm_letter_name,'---------- NIL ----------') acjointrmletter,";
                lcSqlstatement += "nvl(acjointrmdetail.rm_target_group,'---------------NO ASSIGNED RM----------------') acjointrmbranchcode,";
                lcSqlstatement += "prod_popenjt.email,";
                lcSqlstatement += "prod_popenjt.table_for_holidng, ";
                lcSqlstatement += "prod_popenjt.pan_no,";
                lcSqlstatement += "prod_popenjt.openenjtfield13 koycode,";
                lcSqlstatement += "prod_popenjt.openenjtfield13 committedcode,";
                lcSqlstatement += "prod_popenjt.RM_LEVEL FAMILY_CODE,";
                // fn_user_createdby is called for each result row with the branch and account
                // number, and its result is returned as Relationship_code.
                lcSqlstatement += " fn_user_createdby(prod_popenjt.branch_id, prod_customer.cust_account_no) as Relationship_code,";
                // COMPANYEMAIL holds the joined address email only when that address row is of
                // type COMPANY, and a single space otherwise.
                lcSqlstatement += "(CASE WHEN alt_address_mn.email_type = 'COMPANY' THEN alt_address_mn.email ELSE ' ' END) COMPANYEMAIL,";
                lcSqlstatement += "prod_cust_person2.pan_no Second_Holder_Pan,prod_cust_person3.pan_no Third_Holder_Pan,";
                lcSqlstatement += " prod_customer.customer_name  FIRMNAME ";
                // sqlstr holds only the SELECT list and is appended before each FROM. Adding or
                // removing a column above changes all three parts at once.
                string sqlstr = lcSqlstatement;
                // First part: GECO and HNIC channel accounts inside the branch or family scope.
                lcSqlstatement += " from rmacceptemailmaster maemail  inner join prod_Popenjt prod_popenjt on maemail.activatecode=prod_popenjt.client_id_no ";
                lcSqlstatement += "inner join rmacceptemaildetail c on maemail.activatecode=c.emailmasteractivatecode ";
                lcSqlstatement += "inner join prod_customer on prod_popenjt.item_identifier=prod_customer.client_code ";
                // The left outer joins keep an account row even when the customer, joint holder,
                // address, state, RM or family rows are missing; those columns then fall back to
                // the nvl defaults.
                lcSqlstatement += "left outer join prod_cust_pop_mim on prod_popenjt.item_identifier=prod_cust_pop_mim.cust_code and prod_popenjt.client_id_no=prod_cust_pop_mim.client_id_no ";
                // Joint holders come from prod_cust_person, matched on the first or second
                // joint-name identifier and restricted by jposition 2 or 3.
                lcSqlstatement += "left outer join prod_cust_person prod_cust_person2 on (jposition=2) and prod_popenjt.JOINTFIRSTNAME_IDENTIFIER=prod_cust_person2.CLIENT_CODE ";
                lcSqlstatement += "left outer join prod_cust_person prod_cust_person3 on (jposition=3) and prod_popenjt.JOINTSECONDNAME_IDENTIFIER=prod_cust_person3.CLIENT_CODE ";
                // For an account with poaemail_Active '2' and emaildatafromPOA '1', address rows
                // of type COMPANY are kept out of the join. Every other account joins all of its
                // address rows.
                lcSqlstatement += "left outer join alt_address_mn on prod_Popenjt.item_identifier=alt_address_mn.customer_id and case when prod_popenjt.poaemail_Active = '2' and prod_popenjt.emaildatafromPOA = '1' then alt_address_mn.email_type <> 'COMPANY' else 1=1 end ";
                lcSqlstatement += "left outer join state_maintenance_mn on alt_address_mn.cstatuscode=state_maintenance_mn.state_code ";
                lcSqlstatement += "left outer join state_maintenance_mn alt_address_mn21 on alt_address_mn21.state_code=alt_address_mn.cresidencestatecode ";
                lcSqlstatement += "left outer join crm_relation_mn on prod_popenjt.item_identifier=crm_relation_mn.customer_id ";
                lcSqlstatement += "left outer join prod_family_mn on crm_relation_mn.rm_sub_broker_code=prod_family_mn.person_id ";
                // openjt finds other prod_popenjt rows that share the same client_id_no, have a
                // different item_identifier and have acjointholding '2'. The RM joined through it
                // is returned as the acjoint RM letter and branch code.
                lcSqlstatement += "left outer join ( select prod_popenjt.client_id_no,prod_popenjt.item_identifier ,";
                lcSqlstatement += "prod_popenjt.acjointholding,prod_popenjt.acjointfirstname,prod_popenjt.acjointsecondname ";
                lcSqlstatement += "from prod_popenjt where acjointholding='2' ) openjt ";
                lcSqlstatement += "on prod_popenjt.client_id_no=openjt.client_id_no and prod_popenjt.item_identifier<>openjt.item_identifier ";
                lcSqlstatement += "left outer join crm_relation_mn acjointrmdetail on openjt.item_identifier=acjointrmdetail.customer_id ";
                // All three parts use the same comcode filter (50, 150, 951) and differ only in
                // their channel and scope predicates.
                lcSqlstatement += "where maemail.comcode in(50,150,951) and prod_popenjt.channel_code in ('GECO','HNIC')   ";
                // Example, for an unscoped user with no filter flag: the branch list is "(null)",
                // so "rm_branch_code in (null)" matches nothing and this first part returns no
                // rows.
                if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1))
                    lcSqlstatement = lcSqlstatement + " and crm_relation_mn.rm_sub_broker_code in " + familyalias;
                else
                    lcSqlstatement = lcSqlstatement + " and crm_relation_mn.rm_branch_code in " + popwhereclause;
                // UNION drops identical rows found by more than one part, so such a row appears
                // once.
                lcSqlstatement += " union ";
                lcSqlstatement += sqlstr;
                lcSqlstatement += " from rmacceptemailmaster maemail inner join prod_Popenjt prod_popenjt on maemail.activatecode=prod_popenjt.client_id_no ";
                lcSqlstatement += " inner join rmacceptemaildetail c on maemail.activatecode=c.emailmasteractivatecode ";
                lcSqlstatement += " inner join prod_customer on prod_popenjt.item_identifier=prod_customer.client_code ";
                lcSqlstatement += " left outer join prod_cust_person prod_cust_person2 on (jposition=2) and prod_popenjt.JOINTFIRSTNAME_IDENTIFIER=prod_cust_person2.CLIENT_CODE ";
                lcSqlstatement += " left outer join prod_cust_person prod_cust_person3 on (jposition=3) and prod_popenjt.JOINTSECONDNAME_IDENTIFIER=prod_cust_person3.CLIENT_CODE ";
                lcSqlstatement += " left outer join alt_address_mn on prod_Popenjt.item_identifier=alt_address_mn.customer_id and case when prod_popenjt.poaemail_Active = '2' and prod_popenjt.emaildatafromPOA = '1' then alt_address_mn.email_type <> 'COMPANY' else 1=1 end ";
                lcSqlstatement += " left outer join state_maintenance_mn on alt_address_mn.cstatuscode=state_maintenance_mn.state_code ";
                lcSqlstatement += " left outer join state_maintenance_mn alt_address_mn21 on alt_address_mn21.state_code=alt_address_mn.cresidencestatecode ";
                lcSqlstatement += " left outer join crm_relation_mn on prod_popenjt.item_identifier=crm_relation_mn.customer_id ";
                lcSqlstatement += " left outer join prod_family_mn on crm_relation_mn.rm_sub_broker_code=prod_family_mn.person_id ";
                lcSqlstatement += " left outer join ( select prod_popenjt.client_id_no,prod_popenjt.item_identifier ,";
                lcSqlstatement += " prod_popenjt.acjointholding,prod_popenjt.acjointfirstname,prod_popenjt.acjointsecondname ";
                lcSqlstatement += " from prod_popenjt where acjointholding='2' ) openjt ";
                lcSqlstatement += " on prod_popenjt.client_id_no=openjt.client_id_no and prod_popenjt.item_identifier<>openjt.item_identifier ";
                lcSqlstatement += " left outer join crm_relation_mn acjointrmdetail on openjt.item_identifier=acjointrmdetail.customer_id ";
                lcSqlstatement += " left outer join prod_cust_pop_mim on prod_popenjt.item_identifier=prod_cust_pop_mim.cust_code and prod_popenjt.client_id_no=prod_cust_pop_mim.client_id_no ";
                // Second part: other channels inside the scope, plus all GECO and HNIC accounts.
                lcSqlstatement += " where maemail.comcode in(50,150,951) and ((prod_popenjt.channel_code not in ('GECO','HNIC') ";
                // For an unscoped user, "in (null)" is never true, so only the second half of the
                // OR applies, and this part returns every GECO and HNIC account that passes the
                // comcode filter.
                if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1))
                    lcSqlstatement = lcSqlstatement + " and crm_relation_mn.rm_sub_broker_code in " + familyalias + ") or (prod_popenjt.channel_code in ('GECO','HNIC')) )";
                else
                    lcSqlstatement = lcSqlstatement + " and crm_relation_mn.rm_branch_code in " + popwhereclause + ") or (prod_popenjt.channel_code in ('GECO','HNIC')) )";
                lcSqlstatement += " union ";
                lcSqlstatement += sqlstr;
                lcSqlstatement += " from rmacceptemailmaster maemail  inner join prod_Popenjt prod_popenjt on maemail.activatecode=prod_popenjt.client_id_no ";
                lcSqlstatement += " inner join rmacceptemaildetail c on maemail.activatecode=c.emailmasteractivatecode ";
                lcSqlstatement += " inner join prod_customer on prod_popenjt.item_identifier=prod_customer.client_code ";
                lcSqlstatement += " left outer join prod_cust_person prod_cust_person2 on (jposition=2) and prod_popenjt.JOINTFIRSTNAME_IDENTIFIER=prod_cust_person2.CLIENT_CODE ";
                lcSqlstatement += " left outer join prod_cust_person prod_cust_person3 on (jposition=3) and prod_popenjt.JOINTSECONDNAME_IDENTIFIER=prod_cust_person3.CLIENT_CODE ";
                lcSqlstatement += " left outer join alt_address_mn on prod_Popenjt.item_identifier=alt_address_mn.customer_id and case when prod_popenjt.poaemail_Active = '2' and prod_popenjt.emaildatafromPOA = '1' then alt_address_mn.email_type <> 'COMPANY' else 1=1 end ";
                lcSqlstatement += " left outer join state_maintenance_mn on alt_address_mn.cstatuscode=state_maintenance_mn.state_code ";
                lcSqlstatement += " left outer join state_maintenance_mn alt_address_mn21 on alt_address_mn21.state_code=alt_address_mn.cresidencestatecode ";
                lcSqlstatement += " left outer join crm_relation_mn on prod_popenjt.item_identifier=crm_relation_mn.customer_id ";
                lcSqlstatement += " left outer join prod_family_mn on crm_relation_mn.rm_sub_broker_code=prod_family_mn.person_id ";
                lcSqlstatement += " left outer join ( select prod_popenjt.client_id_no,prod_popenjt.item_identifier ,";
                lcSqlstatement += " prod_popenjt.acjointholding,prod_popenjt.acjointfirstname,prod_popenjt.acjointsecondname ";
                lcSqlstatement += " from prod_popenjt where acjointholding='2' ) openjt ";
                lcSqlstatement += " on prod_popenjt.client_id_no=openjt.client_id_no and prod_popenjt.item_identifier<>openjt.item_identifier ";
                lcSqlstatement += " left outer join crm_relation_mn acjointrmdetail on openjt.item_identifier=acjointrmdetail.customer_id ";
                lcSqlstatement += " left outer join prod_cust_pop_mim on prod_popenjt.item_identifier=prod_cust_pop_mim.cust_code and prod_popenjt.client_id_no=prod_cust_pop_mim.client_id_no ";
                // Third part: GECO and HNIC accounts outside the scope, plus all other channels.
                lcSqlstatement += " where maemail.comcode in(50,150,951) and (((prod_popenjt.channel_code in ('GECO','HNIC')) ";

                // NOT IN against a list that contains null is never true in SQL. For an unscoped
                // user, this part therefore returns only the non-GECO and non-HNIC accounts.
                if ((loLdcommon.gnFamilyfilter == 1) || (loLdcommon.gnSubFamilyfilter == 1) || (loLdcommon.gnDealerfilter == 1) || (loLdcommon.gnTeamleaderfilter == 1) || (loLdcommon.gnIntroducerfilter == 1) || (loLdcommon.gnRelationshipfilter == 1) || (loLdcommon.gnCurDealerfilter == 1))
                    lcSqlstatement = lcSqlstatement + " and crm_relation_mn.rm_sub_broker_code not in " + familyalias + ") or (prod_popenjt.channel_code not in ('GECO','HNIC')) )";
                else
                    lcSqlstatement = lcSqlstatement + " and crm_relation_mn.rm_branch_code not in " + popwhereclause + ") or (prod_popenjt.channel_code not in ('GECO','HNIC')) )";
                
                // ORDER BY after the last part sorts the whole union, not just the third part.
                lcSqlstatement += " order by branch_id,rm_branch_code,koycode,committedcode,familyheadid,familyheadshortname,familyheadlongname,";
                lcSqlstatement += " rm_relation_code,cust_account_no,acjointholding,acjointfirstname,acjointsecondname";

                // The adapter is kept on the shared loLdcommon object and fills mIspdatatable from
                // the open connection. Its columns take the names and types the query returns.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstatement, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(mIspdatatable);

                // Rows.Find in the allocation loop searches this key.
                mIspdatatable.PrimaryKey = new DataColumn[] { mIspdatatable.Columns["GFIRMNUMBER"] };

                // Runs over every fetched row and computes one CLEARHOLD quantity per row, along
                // with two percentages, from that row's own columns and the flag parameters.
                for (int i = 0; i <= mIspdatatable.Rows.Count - 1; i++)
                {
                    // Rows of firm "10000" keep the values they were fetched with; no CLEARHOLD is
                    // computed for them.
                    if (Convert.ToString(mIspdatatable.Rows[i]["FIRMNUMBER"]) != "10000")
                    {
                        double lcclearpos = 0;
                        // Starting position is the larger of holding and holding_dr plus the
                        // larger of PSECURITIES and PSECURITIES_CR. Example: 100 and 80 with 5 and
                        // 20 gives 120.
                        if (Convert.ToDouble(mIspdatatable.Rows[i]["holding"]) > Convert.ToDouble(mIspdatatable.Rows[i]["holding_dr"]))
                        {
                            lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["holding"]);
                        }
                        else
                        {
                            lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["holding_dr"]);
                        }
                        lcSqlstatement += " and fethsppercli.dpfolio = FOLIONO ";
                        lcSqlstatement += " and fethsppercli.dp_id = DP_ID_HOLDING ";
                        if (Convert.ToDouble(mIspdatatable.Rows[i]["PSECURITIES"]) > Convert.ToDouble(mIspdatatable.Rows[i]["PSECURITIES_CR"]))
                        {
                            lcclearpos = lcclearpos + Convert.ToDouble(mIspdatatable.Rows[i]["PSECURITIES"]);
                        }
                        else
                        {
                            lcclearpos = lcclearpos + Convert.ToDouble(mIspdatatable.Rows[i]["PSECURITIES_CR"]);
                        }
                        // Positive positions below tnIgnoreamount count as 0; negative ones are
                        // kept. Example: a threshold of 10 turns 7 into 0 but leaves -7.
                        lcclearpos = lcclearpos > 0 && lcclearpos < tnIgnoreamount ? 0 : lcclearpos;
                        // Kept before pledge and collateral come off; it decides the span rule
                        // below and whether the TRANSFERQTY cap applies at the end.
                        double lcbackupclearpos = lcclearpos;
                        // Pledged holdings are always taken off. Collateral is taken off only when
                        // tnIncludecollateral is 1. Example: 120 with pledge 30 and collateral 10
                        // gives 80 with collateral included, or 90 without it.
                        lcclearpos = lcclearpos - Convert.ToDouble(mIspdatatable.Rows[i]["PLEDGEHOLDINGS"]);
                        if (tnIncludecollateral == 1)
                        {
                            lcclearpos = lcclearpos - Convert.ToDouble(mIspdatatable.Rows[i]["COLLATERAL"]);
                        }
                        // FOBal and FinalBal stay 0 unless tnIncludefobal is 1. At 0 they leave
                        // the pending-quantity formulas below unchanged.
                        double FOBal = 0;
                        double FinalBal = 0;
                        // With tnIncludefobal 0, margin and finance collateral are left out
                        // entirely and the position stays holding less pledge, and less collateral
                        // when that is included.
                        if (tnIncludefobal == 1)
                        {
                            if (tnIncludemargin == 1)
                            {
                                // Margin is added to the position unless spans are excluded with a
                                // nonzero tnStockholddr and the starting position is not negative;
                                // then it is held in FOBal and applied in the later formulas.
                                if (tnExcludespanfortimes == 0 || tnStockholddr == 0 || (tnExcludespanfortimes == 1 && lcbackupclearpos < 0))
                                    lcclearpos = lcclearpos + Convert.ToDouble(mIspdatatable.Rows[i]["TOTALMARGIN"]);
                                else
                                    FOBal = Convert.ToDouble(mIspdatatable.Rows[i]["TOTALMARGIN"]);
                                // Finance collateral is deducted unless tnStockholddr is nonzero
                                // and tnOnlyFinance is 1; in that case, with collateral included,
                                // it is held in FinalBal and credited back in the DLVFACTOR
                                // formula.
                                if (tnStockholddr == 0 || tnOnlyFinance == 0)
                                {
                                    // This deduction applies only when collateral is included.
                                    // Without it, FINANCECOLLAT is ignored here and FinalBal stays
                                    // 0.
                                    if (tnIncludecollateral == 1)
                                    {
                                        lcclearpos = lcclearpos - Convert.ToDouble(mIspdatatable.Rows[i]["FINANCECOLLAT"]);
                                    }
                                }
                                if (tnStockholddr != 0 && tnOnlyFinance == 1 && tnIncludecollateral == 1)
                                {
                                    FinalBal = Convert.ToDouble(mIspdatatable.Rows[i]["FINANCECOLLAT"]);
                                }
                            }
                            else
                            {
                                // Used when margin is not included directly. Only the part of
                                // TOTALMARGIN left after collateral and MTMMARG counts. Example:
                                // margin 100, finance collateral 20, collateral 30, MTM 10 gives
                                // 40.
                                double lcMarg = 0;
                                if (tnIncludecollateral == 1)
                                {
                                    // Net margin is TOTALMARGIN less finance collateral when
                                    // collateral is included, less COLLATERAL and MTMMARG; only a
                                    // positive result counts.
                                    lcMarg = Convert.ToDouble(mIspdatatable.Rows[i]["TOTALMARGIN"]) - Convert.ToDouble(mIspdatatable.Rows[i]["FINANCECOLLAT"]) - Convert.ToDouble(mIspdatatable.Rows[i]["COLLATERAL"]) - Convert.ToDouble(mIspdatatable.Rows[i]["MTMMARG"]);
                                }
                                else
                                {
                                    lcMarg = Convert.ToDouble(mIspdatatable.Rows[i]["TOTALMARGIN"]) - Convert.ToDouble(mIspdatatable.Rows[i]["COLLATERAL"]) - Convert.ToDouble(mIspdatatable.Rows[i]["MTMMARG"]);
                                }
                                // A zero or negative net margin is ignored. A positive one is
                                // added to the position unless spans are excluded with a nonzero
                                // tnStockholddr; in that case it is held in FOBal. Unlike the
                                // included-margin branch, this test does not look at the starting
                                // position's sign.
                                if (lcMarg > 0)
                                {
                                    if (tnExcludespanfortimes == 0 || tnStockholddr == 0)
                                        lcclearpos = lcclearpos + lcMarg;
                                    else
                                        FOBal = lcMarg;
                                }
                            }

                        }

                        // A position of zero or less is turned into a quantity from the pending,
                        // transfer or MTM columns rather than reported as a shortfall.
                        if (lcclearpos <= 0)
                        {
                            // A positive tnStockholddr takes the blocked and reserved route. A
                            // zero or negative tnStockholddr takes one of the two branches that
                            // follow.
                            if(tnStockholddr>0 )
                            {
                                // If either blocked or reserved quantity is nonzero, the shortfall
                                // is worked from the position itself. If both are zero, the
                                // quantity is taken straight from the pending or transfer column.
                                if (Convert.ToDouble(mIspdatatable.Rows[i]["blockedqty"]) != 0 || Convert.ToDouble(mIspdatatable.Rows[i]["reservedqty"]) != 0)
                                {
                                    // The shortfall is made positive before blocked, reserved and
                                    // FOBal come off. Example: -50 with blocked 10, reserved 5 and
                                    // FOBal 0 gives 35.
                                    lcclearpos = Math.Abs(lcclearpos);
                                    lcclearpos -= Convert.ToDouble(mIspdatatable.Rows[i]["blockedqty"]) + Convert.ToDouble(mIspdatatable.Rows[i]["reservedqty"]);
                                    lcclearpos -= FOBal;
                                    // tnIgnorevalfactor 1 measures the remainder against
                                    // pendingmovementqty; any other value measures it against
                                    // MTMMARG. The rules are otherwise the same.
                                    if (tnIgnorevalfactor == 1)
                                    {
                                        if (lcclearpos > 0)
                                        {
                                            // A positive remainder is raised to pendingmovementqty
                                            // when that is larger; a negative one is taken off
                                            // pendingmovementqty and floored at 0.
                                            if (Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]) > lcclearpos)
                                            {
                                                lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]);
                                            }
                                        }
                                        else
                                        {
                                            // Example: -50 becomes 50; blocked 40 and reserved 20
                                            // leave -10. With pendingmovementqty 25 the result is
                                            // 25 - 10 = 15, and with pendingmovementqty 5 it is
                                            // floored to 0.
                                            lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]) - Math.Abs(lcclearpos);
                                            if (lcclearpos < 0)
                                                lcclearpos = 0;
                                        }
                                    }
                                    else
                                    {
                                        if (lcclearpos > 0)
                                        {
                                            // This mirrors the pendingmovementqty case using
                                            // MTMMARG. Example: a remainder of 20 with MTMMARG 35
                                            // becomes 35, and a remainder of -20 with MTMMARG 15
                                            // becomes 0.
                                            if (Convert.ToDouble(mIspdatatable.Rows[i]["MTMMARG"]) > lcclearpos)
                                            {
                                                lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["MTMMARG"]);
                                            }
                                        }
                                        else
                                        {
                                            lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["MTMMARG"]) - Math.Abs(lcclearpos);
                                            if (lcclearpos < 0)
                                                lcclearpos = 0;
                                        }
                                    }
                                }
                                else {
                                    // With neither blocked nor reserved quantity, the whole
                                    // pendingmovementqty or TRANSFERQTY is used, less any FOBal
                                    // held back.
                                    if (tnIgnorevalfactor == 1)
                                    {
                                        lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]);

                                    }
                                    else
                                    {
                                        lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["TRANSFERQTY"]);
                                    }
                                    // Example: pendingmovementqty 30 with FOBal 50 gives -20,
                                    // which the next step turns into 20.
                                    lcclearpos -= FOBal;
                                    // Abs keeps the result non-negative even when FOBal exceeds
                                    // the quantity.
                                    lcclearpos = Math.Abs(lcclearpos);
                                }

                                
                            }
                            else if (Convert.ToDouble(mIspdatatable.Rows[i]["TOTALMARGIN"]) == 0 || tnIncludefobal == 0 || tnIncludemargin == 0)
                            {
                                // Reached when tnStockholddr is not positive and margin is zero or
                                // not included. The tests run in this order: tnIgnorevalfactor 1
                                // first, then a zero MTMMARG, then the non-positive position that
                                // holds throughout this branch. Each one picks pendingmovementqty.
                                if (tnIgnorevalfactor == 1) { lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]); }
                                else if (Convert.ToDouble(mIspdatatable.Rows[i]["MTMMARG"]) == 0) { lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]); }
                                else if (lcclearpos <= 0) { lcclearpos=Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]);  }
                                else
                                {
                                    lcclearpos =Convert.ToDouble(mIspdatatable.Rows[i]["TRANSFERQTY"]);
                                }
                            }
                            else
                            {
                                // Margin is present and included, so the shortfall is reported as
                                // its magnitude.
                                lcclearpos = Math.Abs(lcclearpos);
                            }
                           
                        }
                        else if ((lcclearpos + Convert.ToDouble(mIspdatatable.Rows[i]["blockedqty"]) + Convert.ToDouble(mIspdatatable.Rows[i]["reservedqty"])) > (tnIgnorevalfactor == 1 ? Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]) : Convert.ToDouble(mIspdatatable.Rows[i]["pendingqty"])))
                        {
                            // A positive position that, together with blocked and reserved
                            // quantities, exceeds the pending quantity leaves nothing clear.
                            // Example: 80 + 10 + 5 = 95 against a pendingqty of 90 gives 0.
                            lcclearpos = 0;
                        }
                        else if (tnIgnorevalfactor == 1)
                        {
                            // Reached only when position plus blocked and reserved fits inside
                            // pendingmovementqty. A positive tnStockholddr uses the factor formula
                            // and a zero one uses plain subtraction.
                            if (tnStockholddr > 0)
                            {
                                // Free quantity is pending less (position times factor - FinalBal
                                // + FOBal + blocked + reserved), floored at 0; factor is DLVFACTOR
                                // when nonzero, else tnStockholddr. Example: 1000 - (100 x 2 - 20
                                // + 10 + 5 + 5) = 800.
                                lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]) - (lcclearpos * (Convert.ToDouble(mIspdatatable.Rows[i]["DLVFACTOR"]) != 0 ? Convert.ToDouble(mIspdatatable.Rows[i]["DLVFACTOR"]) : tnStockholddr) - FinalBal + FOBal + Convert.ToDouble(mIspdatatable.Rows[i]["blockedqty"]) + Convert.ToDouble(mIspdatatable.Rows[i]["reservedqty"]));

                                // A position multiplied by the factor can exceed the pending
                                // quantity, so the result is floored here. Without the floor, a
                                // negative CLEARHOLD would reach the budget lookup.
                                lcclearpos = lcclearpos < 0 ? 0 : lcclearpos;
                            }
                            else
                            {
                                // Without a tnStockholddr the result is not floored and can go
                                // negative.
                                lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]) - lcclearpos - (Convert.ToDouble(mIspdatatable.Rows[i]["blockedqty"]) + Convert.ToDouble(mIspdatatable.Rows[i]["reservedqty"]));
                            }
                        }
                        else
                        {
                            // The same two formulas apply as in the branch above, measured against
                            // pendingqty instead of pendingmovementqty. Example: pendingqty 500,
                            // position 40, DLVFACTOR 0, tnStockholddr 3, blocked 10, nothing else
                            // gives 500 - (120 + 10) = 370.
                            if (tnStockholddr > 0)
                            {
                                lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["pendingqty"]) - (lcclearpos * (Convert.ToDouble(mIspdatatable.Rows[i]["DLVFACTOR"]) != 0 ? Convert.ToDouble(mIspdatatable.Rows[i]["DLVFACTOR"]) : tnStockholddr) - FinalBal + FOBal + Convert.ToDouble(mIspdatatable.Rows[i]["blockedqty"]) + Convert.ToDouble(mIspdatatable.Rows[i]["reservedqty"]));
                                lcclearpos = lcclearpos < 0 ? 0 : lcclearpos;
                            }
                            else
                            {
                                // Example: pendingqty 90, position 50, blocked 5 and reserved 5
                                // give 30. Not flooring is safe here because the branch above
                                // already ensures position plus blocked and reserved is at most
                                // pendingqty.
                                lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["pendingqty"]) - lcclearpos - (Convert.ToDouble(mIspdatatable.Rows[i]["blockedqty"]) + Convert.ToDouble(mIspdatatable.Rows[i]["reservedqty"]));
                            }
                        }

                        // Final caps: pendingmovementqty when tnIgnorevalfactor is 1 or
                        // TRANSFERQTY is 0, otherwise TRANSFERQTY.
                        if (tnIgnorevalfactor == 1)
                        {

                            // With tnIgnorevalfactor 1 the result never exceeds
                            // pendingmovementqty. Example: 120 against 100 becomes 100, while a
                            // negative value is left as it is.
                            if (lcclearpos > Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]))
                            {
                                lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]);
                            }
                        }
                        else if (Convert.ToDouble(mIspdatatable.Rows[i]["TRANSFERQTY"]) == 0)
                        {
                            // The magnitude is compared, so a value below minus pendingmovementqty
                            // is replaced by the positive pendingmovementqty.
                            if (Math.Abs(lcclearpos) > Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]))
                            {
                                lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["pendingmovementqty"]);
                            }
                        }
                        else if (lcclearpos > Convert.ToDouble(mIspdatatable.Rows[i]["TRANSFERQTY"]) && lcbackupclearpos > 0)
                        {
                            // The TRANSFERQTY cap applies only when the starting position was
                            // positive. Example: a result of 70 with TRANSFERQTY 40 becomes 40 if
                            // the starting position was 120, but stays 70 if it was -10.
                            lcclearpos = Convert.ToDouble(mIspdatatable.Rows[i]["TRANSFERQTY"]);
                        }

                        // CLEARHOLD is later read as the value budget for an ISIN in the
                        // allocation loop, so every rule above directly limits how much GREQUIRED
                        // can be assigned.
                        mIspdatatable.Rows[i]["CLEARHOLD"] = lcclearpos;
                        // Percentages are of holding and holding_dr, rounded to two places, and 0
                        // when the base is 0. Example: 25 clear of 200 gives 12.5.
                        mIspdatatable.Rows[i]["PERCENTCLEAR"] = Convert.ToDouble(mIspdatatable.Rows[i]["holding"]) != 0 ? Math.Round((lcclearpos * 100) / Convert.ToDouble(mIspdatatable.Rows[i]["holding"]), 2) : 0;
                        // Example: 25 clear against a holding_dr of 0 gives 0, and against a
                        // holding_dr of 40 gives 62.5.
                        mIspdatatable.Rows[i]["PERCENTCLEAR_DR"] = Convert.ToDouble(mIspdatatable.Rows[i]["holding_dr"]) != 0 ? Math.Round((lcclearpos * 100) / Convert.ToDouble(mIspdatatable.Rows[i]["holding_dr"]), 2) : 0;
                    }
                }

                // Marks all edits as accepted so the returned table shows its rows as unchanged.
                mIspdatatable.AcceptChanges();

                // State carried across rows of the sorted file: lcClientid holds the current
                // GISINCODE, lnTotalholding its CLEARHOLD value budget and lnClearholding the
                // value already assigned against it.
                string lcClientid = string.Empty;
                // lnTotalholding and lnClearholding are in the same units as CLEARHOLD and as
                // quantity times rate (and times factor when that applies). The comparisons below
                // mix no other units.
                double lnTotalholding = 0;
                double lnClearholding = 0;
                DataRow lrdataRowMisp = null;
                // Keyed by ISIN. It holds the value already charged for each ISIN left so far, so
                // a budget is not handed out twice when rows of the same ISIN are not adjacent.
                Dictionary<string, double> loUsedholding = new Dictionary<string, double>();
                // Walks the rows in the sorted order. Rows that come first draw on their ISIN's
                // budget first, so changing the sort changes which beneficiaries get full
                // quantities.
                for (int i = 0; i <= larsDatatable1.Rows.Count - 1; i++)
                {
                    // Rows without a GCMID or demat number are not allocated and report GREQUIRED
                    // 0.
                    if (!String.IsNullOrEmpty(Convert.ToString(larsDatatable1.Rows[i]["GCMID"])))
                    {
                        // Both GCMID and GDEMATNUMBER have to be non-empty. DBNull turns into an
                        // empty string and also causes the row to be skipped.
                        if (!String.IsNullOrEmpty(Convert.ToString(larsDatatable1.Rows[i]["GDEMATNUMBER"])))
                        {
                            // The budget is reloaded whenever GISINCODE differs from the previous
                            // row. The sort above orders by angle, valuation factor and rate, not
                            // by ISIN, so the value already used for each ISIN is kept in
                            // loUsedholding and restored when that ISIN comes back.
                            if (lcClientid != Convert.ToString(larsDatatable1.Rows[i]["GISINCODE"]) )
                            {
                                // On the first switch, the empty starting key is stored with 0.
                                // Example of the order X, Y, X: the amount used for X is saved
                                // when Y starts, and restored when X comes back.
                                loUsedholding[lcClientid] = lnClearholding;
                                lcClientid = Convert.ToString(larsDatatable1.Rows[i]["GISINCODE"]);
                                // Looked up by ISIN against the key set on mIspdatatable; no match
                                // gives a budget of 0, so every row of that ISIN goes to the
                                // no-budget branch.
                                lrdataRowMisp = mIspdatatable.Rows.Find(new object[] {
                                    lcClientid});
                                if (lrdataRowMisp != null)
                                {
                                    lnTotalholding = Convert.ToDouble(lrdataRowMisp["CLEARHOLD"]);
                                }
                                else
                                {
                                    lnTotalholding = 0;
                                }
                                // The amount already used is restored from the dictionary, so a
                                // returning ISIN continues from where it stopped instead of
                                // starting again at 0.
                                lnClearholding = loUsedholding.ContainsKey(lcClientid) ? loUsedholding[lcClientid] : 0;
                            }
                            // The requested and non-requested paths apply the same rules; a change
                            // to one needs the same change in the other.
                            if (tlRequested == false)
                            {
                                // Rows whose pending quantity is fully covered by collateral, or
                                // flagged "ZERO", keep GREQUIRED at 0.
                                if ((Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"])) > 0)
                                {
                                    // GQTYFLAG "ZERO" is compared exactly, so a different case or
                                    // extra spaces do not count as the flag.
                                    if (Convert.ToString(larsDatatable1.Rows[i]["GQTYFLAG"]) != "ZERO")
                                    {
                                        // GCLRATE is read once per row and is used both to value
                                        // the row and to divide the remaining balance in the
                                        // partial branch.
                                        double lnClrate = Convert.ToDouble(larsDatatable1.Rows[i]["GCLRATE"]);
                                        // A budget of 0 or less, or one already used up, sends the
                                        // row to the no-budget branch. That branch applies only an
                                        // explicit GALLOTEE or GREQAMOUNT from the request file.
                                        if (lnClearholding < lnTotalholding)
                                        {
                                            double lnHealthfactor = 0;
                                            if (tnHaircut == 0)
                                            {
                                                // Row value is (GPENDINGQTY - COLLATERAL) times
                                                // GCLRATE, and also times GVALFACTOR only when
                                                // tnHaircut and tnIgnorevalfactor are both 0.
                                                // Example: net 100 at rate 50 with factor 0.8 gives
                                                // 4000 against the ISIN's CLEARHOLD budget.
                                                lnHealthfactor = (Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"])) * lnClrate * (tnIgnorevalfactor == 0 ? Convert.ToDouble(larsDatatable1.Rows[i]["GVALFACTOR"]) : 1);
                                            }
                                            else
                                            {
                                                lnHealthfactor = (Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"])) * lnClrate;
                                            }

                                            // Example: budget 10000 with 5000 already used. A row
                                            // valued at 4000 fits (9000), but a row valued at 8000
                                            // (13000) takes the partial branch.
                                            double lnClToholdHealthfactor = lnClearholding + lnHealthfactor;
                                            // Both sides are rounded to two decimals so
                                            // floating-point residue does not push a row that fits
                                            // exactly into the partial branch.
                                            if (Math.Round(lnClToholdHealthfactor, 2) <= Math.Round(lnTotalholding, 2))
                                            {
                                                // Both override values start at 0 for each row, so a
                                                // value from an earlier request row never carries
                                                // over.
                                                double lcAllotee = 0;
                                                double lcAllotee1 = 0;

                                                // The request row overrides the quantity: GALLOTEE
                                                // wins over GREQAMOUNT, a GREQFACTORFLAG of "NOT
                                                // APPLICABLE" ignores both, and no matching row
                                                // leaves both at 0.
                                                DataRow lrdatareq = larsDatatable2.Rows.Find(new object[] {
                                                 larsDatatable1.Rows[i]["GISINCODE"], larsDatatable1.Rows[i]["GDEMATNUMBER"]});
                                                // The request lookup uses GISINCODE and GDEMATNUMBER
                                                // in that order against the two-column key set on
                                                // the request table.
                                                if (lrdatareq != null)
                                                {
                                                    if (Convert.ToString(lrdatareq["GREQFACTORFLAG"]) != "NOT APPLICABLE")
                                                    {
                                                        // A positive GALLOTEE means GREQAMOUNT is not read
                                                        // at all. A zero or negative GALLOTEE lets a
                                                        // positive GREQAMOUNT apply.
                                                        if (Convert.ToDouble(lrdatareq["GALLOTEE"]) > 0)
                                                        {
                                                            lcAllotee = Convert.ToDouble(lrdatareq["GALLOTEE"]);
                                                        }
                                                        else if (Convert.ToDouble(lrdatareq["GREQAMOUNT"]) > 0)
                                                        {
                                                            lcAllotee1 = Convert.ToDouble(lrdatareq["GREQAMOUNT"]);
                                                        }
                                                    }
                                                }

                                                // Full-fit quantity is the net less GALLOTEE when
                                                // that stays positive, else GREQAMOUNT when the net
                                                // covers it, else the whole net. Example: net 100
                                                // with allotee 30 gives 70; with allotee 0 and
                                                // request 40 it gives 40.
                                                if (lcAllotee > 0 && Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) - lcAllotee > 0)
                                                {
                                                    larsDatatable1.Rows[i]["GREQUIRED"] = (Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) - lcAllotee);
                                                }
                                                else if (lcAllotee1 > 0 && (Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"])) >= lcAllotee1)
                                                {
                                                    larsDatatable1.Rows[i]["GREQUIRED"] = lcAllotee1;
                                                }
                                                else
                                                {
                                                    larsDatatable1.Rows[i]["GREQUIRED"] = Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]);
                                                }
                                                // Only the quantity actually required is charged to
                                                // the budget, valued the same way as the row value
                                                // above.
                                                if (tnHaircut == 0)
                                                {
                                                    // Example: GREQUIRED 70 at rate 50 with factor 0.8
                                                    // charges 2800 to the budget, not the row's full
                                                    // value of 4000, so later rows of the same ISIN keep
                                                    // the difference.
                                                    lnClearholding += Convert.ToDouble(larsDatatable1.Rows[i]["GREQUIRED"]) * lnClrate * (tnIgnorevalfactor == 0 ? Convert.ToDouble(larsDatatable1.Rows[i]["GVALFACTOR"]) : 1);
                                                }
                                                else
                                                {
                                                    lnClearholding += Convert.ToDouble(larsDatatable1.Rows[i]["GREQUIRED"]) * lnClrate;
                                                }
                                            }
                                            else
                                            {
                                                double lnBalance = 0;
                                                // Example: budget 10000 with 5000 used leaves a
                                                // balance of 5000. At rate 40 and factor 1, the
                                                // floor gives 125 units.
                                                lnBalance = lnTotalholding - lnClearholding;
                                                // Setting the used value to the whole budget sends
                                                // every later row of the same ISIN to the no-budget
                                                // branch, which applies only an explicit GALLOTEE or
                                                // GREQAMOUNT.
                                                lnClearholding = lnTotalholding; // added for correcting percentage
                                                // lcRequired is derived only from the balance left.
                                                // The request file's GALLOTEE and GREQAMOUNT may
                                                // still replace or cap it below.
                                                double lcRequired = 0;
                                                // Reached only with a positive budget, so
                                                // lrdataRowMisp was found. When the budget equals
                                                // the holding's pendingqty the quantity is rounded
                                                // up, otherwise down. Example: balance 1000 at rate
                                                // 30 with factor 1 gives 33.33, so 34 in the first
                                                // case and 33 in the second.
                                                if (lnTotalholding == Convert.ToDouble(lrdataRowMisp["pendingqty"]))
                                                {
                                                    if (tnHaircut == 0)
                                                    {
                                                        lcRequired = System.Math.Ceiling(lnBalance / (lnClrate * (tnIgnorevalfactor == 0 ? Convert.ToDouble(larsDatatable1.Rows[i]["GVALFACTOR"]) : 1)));
                                                    }
                                                    else
                                                    {
                                                        lcRequired = System.Math.Ceiling(lnBalance / (lnClrate));
                                                    }
                                                }
                                                else
                                                {
                                                    if (tnHaircut == 0)
                                                    {
                                                        lcRequired = System.Math.Floor(lnBalance / (lnClrate * (tnIgnorevalfactor == 0 ? Convert.ToDouble(larsDatatable1.Rows[i]["GVALFACTOR"]) : 1)));
                                                    }
                                                    else
                                                    {
                                                        lcRequired = System.Math.Floor(lnBalance / (lnClrate));
                                                    }
                                                }

                                                // This is the same request lookup as in the full-fit
                                                // case. Here GREQAMOUNT only caps the partial
                                                // quantity and does not set it.
                                                double lcAllotee = 0;
                                                double lcAllotee1 = 0;
                                                DataRow lrdatareq = larsDatatable2.Rows.Find(new object[] {
                                                larsDatatable1.Rows[i]["GISINCODE"], larsDatatable1.Rows[i]["GDEMATNUMBER"]});
                                                if (lrdatareq != null)
                                                {
                                                    if (Convert.ToString(lrdatareq["GREQFACTORFLAG"]) != "NOT APPLICABLE")
                                                    {
                                                        if (Convert.ToDouble(lrdatareq["GALLOTEE"]) > 0)
                                                        {
                                                            lcAllotee = Convert.ToDouble(lrdatareq["GALLOTEE"]);
                                                        }
                                                        else if (Convert.ToDouble(lrdatareq["GREQAMOUNT"]) > 0)
                                                        {
                                                            lcAllotee1 = Convert.ToDouble(lrdatareq["GREQAMOUNT"]);
                                                        }
                                                    }
                                                }

                                                // Precedence: net less GALLOTEE while that stays
                                                // positive; otherwise lcRequired when the net
                                                // exceeds it, capped at GREQAMOUNT; otherwise
                                                // lcRequired as it is. Example: net 200, lcRequired
                                                // 125, GREQAMOUNT 100 gives 100.
                                                if (lcAllotee > 0 && Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) - lcAllotee > 0)
                                                {
                                                    larsDatatable1.Rows[i]["GREQUIRED"] = (Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) - lcAllotee);
                                                }
                                                else if (lcRequired > 0 && Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) > lcRequired)
                                                {
                                                    larsDatatable1.Rows[i]["GREQUIRED"] = lcRequired;
                                                    if (lcAllotee1 > 0 && Convert.ToDouble(larsDatatable1.Rows[i]["GREQUIRED"]) > lcAllotee1)
                                                    {
                                                        larsDatatable1.Rows[i]["GREQUIRED"] = lcAllotee1;
                                                    }
                                                }
                                                else
                                                {
                                                    // Reached when lcRequired is 0 or less, or when the
                                                    // net does not exceed it. Example: a balance worth
                                                    // less than one unit floors lcRequired to 0, which
                                                    // leaves GREQUIRED at 0.
                                                    larsDatatable1.Rows[i]["GREQUIRED"] = lcRequired;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // This is the no-budget branch. With no usable request
                                            // row, GREQUIRED keeps the 0 set before sorting, and
                                            // nothing is charged to the budget here.
                                            double lcAllotee = 0;
                                            double lcAllotee1 = 0;
                                            DataRow lrdatareq = larsDatatable2.Rows.Find(new object[] {
                                                larsDatatable1.Rows[i]["GISINCODE"], larsDatatable1.Rows[i]["GDEMATNUMBER"]});
                                            if (lrdatareq != null)
                                            {
                                                if (Convert.ToString(lrdatareq["GREQFACTORFLAG"]) != "NOT APPLICABLE")
                                                {
                                                    if (Convert.ToDouble(lrdatareq["GALLOTEE"]) > 0)
                                                    {
                                                        lcAllotee = Convert.ToDouble(lrdatareq["GALLOTEE"]);
                                                    }
                                                    else if (Convert.ToDouble(lrdatareq["GREQAMOUNT"]) > 0)
                                                    {
                                                        lcAllotee1 = Convert.ToDouble(lrdatareq["GREQAMOUNT"]);
                                                    }
                                                }
                                            }

                                            // An allotee that uses up the whole net, or a
                                            // GREQAMOUNT above the net, matches neither test, so
                                            // GREQUIRED stays 0.
                                            if (lcAllotee > 0 && Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) - lcAllotee > 0)
                                            {
                                                larsDatatable1.Rows[i]["GREQUIRED"] = (Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) - lcAllotee);
                                            }
                                            else if (lcAllotee1 > 0 && (Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"])) >= lcAllotee1)
                                            {
                                                larsDatatable1.Rows[i]["GREQUIRED"] = lcAllotee1;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The requested path applies the same net-quantity and ZERO-flag
                                // gates as the other path, and it shares the same per-ISIN budget
                                // state.
                                if ((Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"])) > 0)
                                {
                                    if (Convert.ToString(larsDatatable1.Rows[i]["GQTYFLAG"]) != "ZERO")
                                    {
                                        double lnClrate = Convert.ToDouble(larsDatatable1.Rows[i]["GCLRATE"]);
                                        if (lnClearholding < lnTotalholding)
                                        {
                                            double lnHealthfactor = 0;
                                            if (tnHaircut == 0)
                                            {
                                                lnHealthfactor = (Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"])) * lnClrate * (tnIgnorevalfactor == 0 ? Convert.ToDouble(larsDatatable1.Rows[i]["GVALFACTOR"]) : 1);
                                            }
                                            else
                                            {
                                                lnHealthfactor = (Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"])) * lnClrate;
                                            }

                                            double lnClToholdHealthfactor = lnClearholding + lnHealthfactor;
                                            // The same rounded comparison as in the other path
                                            // decides between a full fit and a partial fit.
                                            if (Math.Round(lnClToholdHealthfactor, 2) <= Math.Round(lnTotalholding, 2))
                                            {
                                                double lcAllotee = 0;
                                                double lcAllotee1 = 0;
                                                DataRow lrdatareq = larsDatatable2.Rows.Find(new object[] {
                                                larsDatatable1.Rows[i]["GISINCODE"], larsDatatable1.Rows[i]["GDEMATNUMBER"]});
                                                if (lrdatareq != null)
                                                {
                                                    if (Convert.ToString(lrdatareq["GREQFACTORFLAG"]) != "NOT APPLICABLE")
                                                    {
                                                        if (Convert.ToDouble(lrdatareq["GALLOTEE"]) > 0)
                                                        {
                                                            lcAllotee = Convert.ToDouble(lrdatareq["GALLOTEE"]);
                                                        }
                                                        else if (Convert.ToDouble(lrdatareq["GREQAMOUNT"]) > 0)
                                                        {
                                                            lcAllotee1 = Convert.ToDouble(lrdatareq["GREQAMOUNT"]);
                                                        }
                                                    }
                                                }

                                                if (lcAllotee > 0 && Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) - lcAllotee > 0)
                                                {
                                                    larsDatatable1.Rows[i]["GREQUIRED"] = (Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) - lcAllotee);
                                                }
                                                else if (lcAllotee1 > 0 && Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) >= lcAllotee1)
                                                {
                                                    larsDatatable1.Rows[i]["GREQUIRED"] = lcAllotee1;
                                                }
                                                else
                                                {
                                                    larsDatatable1.Rows[i]["GREQUIRED"] = (Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]));
                                                }
                                                if (tnHaircut == 0)
                                                {
                                                    // As in the other path, only GREQUIRED is charged to
                                                    // the budget. It is valued with GVALFACTOR only when
                                                    // tnHaircut and tnIgnorevalfactor are both 0.
                                                    lnClearholding += Convert.ToDouble(larsDatatable1.Rows[i]["GREQUIRED"]) * lnClrate * (tnIgnorevalfactor == 0 ? Convert.ToDouble(larsDatatable1.Rows[i]["GVALFACTOR"]) : 1);
                                                }
                                                else
                                                {
                                                    lnClearholding += Convert.ToDouble(larsDatatable1.Rows[i]["GREQUIRED"]) * lnClrate;
                                                }
                                            }
                                            else
                                            {
                                                double lnBalance = 0;
                                                lnBalance = lnTotalholding - lnClearholding;
                                                // Marking the whole budget as used sends later rows
                                                // of this ISIN to the override-only branch, just as
                                                // in the other path.
                                                lnClearholding = lnTotalholding; // added for correcting percentage
                                                double lcRequired = 0;
                                                // lrdataRowMisp is the holding row found when this
                                                // ISIN's budget was loaded. Its pendingqty chooses
                                                // between rounding up and rounding down, as in the
                                                // other path.
                                                if (lnTotalholding == Convert.ToDouble(lrdataRowMisp["pendingqty"]))
                                                {
                                                    if (tnHaircut == 0)
                                                    {
                                                        lcRequired = System.Math.Ceiling(lnBalance / (lnClrate * (tnIgnorevalfactor == 0 ? Convert.ToDouble(larsDatatable1.Rows[i]["GVALFACTOR"]) : 1)));
                                                    }
                                                    else
                                                    {
                                                        lcRequired = System.Math.Ceiling(lnBalance / (lnClrate));
                                                    }
                                                }
                                                else
                                                {
                                                    if (tnHaircut == 0)
                                                    {
                                                        lcRequired = System.Math.Floor(lnBalance / (lnClrate * (tnIgnorevalfactor == 0 ? Convert.ToDouble(larsDatatable1.Rows[i]["GVALFACTOR"]) : 1)));
                                                    }
                                                    else
                                                    {
                                                        lcRequired = System.Math.Floor(lnBalance / (lnClrate));
                                                    }
                                                }

                                                double lcAllotee = 0;
                                                double lcAllotee1 = 0;
                                                DataRow lrdatareq = larsDatatable2.Rows.Find(new object[] {
                                                larsDatatable1.Rows[i]["GISINCODE"], larsDatatable1.Rows[i]["GDEMATNUMBER"]});
                                                if (lrdatareq != null)
                                                {
                                                    if (Convert.ToString(lrdatareq["GREQFACTORFLAG"]) != "NOT APPLICABLE")
                                                    {
                                                        if (Convert.ToDouble(lrdatareq["GALLOTEE"]) > 0)
                                                        {
                                                            lcAllotee = Convert.ToDouble(lrdatareq["GALLOTEE"]);
                                                        }
                                                        else if (Convert.ToDouble(lrdatareq["GREQAMOUNT"]) > 0)
                                                        {
                                                            lcAllotee1 = Convert.ToDouble(lrdatareq["GREQAMOUNT"]);
                                                        }
                                                    }
                                                }

                                                // The partial quantity follows the same precedence
                                                // as the other path: net less GALLOTEE first, then
                                                // lcRequired capped at GREQAMOUNT, then lcRequired
                                                // as it is.
                                                if (lcAllotee > 0 && Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) - lcAllotee > 0)
                                                {
                                                    larsDatatable1.Rows[i]["GREQUIRED"] = (Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) - lcAllotee);
                                                }
                                                else if (lcRequired > 0 && Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) > lcRequired)
                                                {
                                                    larsDatatable1.Rows[i]["GREQUIRED"] = lcRequired;
                                                    if (lcAllotee1 > 0 && Convert.ToDouble(larsDatatable1.Rows[i]["GREQUIRED"]) > lcAllotee1)
                                                    {
                                                        larsDatatable1.Rows[i]["GREQUIRED"] = lcAllotee1;
                                                    }
                                                }
                                                else
                                                {
                                                    larsDatatable1.Rows[i]["GREQUIRED"] = lcRequired;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            double lcAllotee = 0;
                                            double lcAllotee1 = 0;
                                            DataRow lrdatareq = larsDatatable2.Rows.Find(new object[] {
                                                larsDatatable1.Rows[i]["GISINCODE"], larsDatatable1.Rows[i]["GDEMATNUMBER"]});
                                            if (lrdatareq != null)
                                            {
                                                if (Convert.ToString(lrdatareq["GREQFACTORFLAG"]) != "NOT APPLICABLE")
                                                {
                                                    if (Convert.ToDouble(lrdatareq["GALLOTEE"]) > 0)
                                                    {
                                                        lcAllotee = Convert.ToDouble(lrdatareq["GALLOTEE"]);
                                                    }
                                                    else if (Convert.ToDouble(lrdatareq["GREQAMOUNT"]) > 0)
                                                    {
                                                        lcAllotee1 = Convert.ToDouble(lrdatareq["GREQAMOUNT"]);
                                                    }
                                                }
                                            }

                                            // With the budget used up, only a request override can
                                            // give this row a nonzero GREQUIRED.
                                            if (lcAllotee > 0 && Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) - lcAllotee > 0)
                                            {
                                                larsDatatable1.Rows[i]["GREQUIRED"] = (Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) - lcAllotee);
                                            }
                                            else if (lcAllotee1 > 0 && Convert.ToDouble(larsDatatable1.Rows[i]["GPENDINGQTY"]) - Convert.ToDouble(larsDatatable1.Rows[i]["COLLATERAL"]) >= lcAllotee1)
                                            {
                                                larsDatatable1.Rows[i]["GREQUIRED"] = lcAllotee1;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Output sort; outside angle 50 it ignores GVALFACTOR, so the returned order can
                // differ from the order used for allocation.
                if (tnAngleselection == 50)
                {
                    // Under angle 50 the output keeps the GANGLE grouping and orders by rate
                    // within each group.
                    larsDatatable1.DefaultView.Sort = "GANGLE,GCLRATE desc";
                    larsDatatable1 = larsDatatable1.DefaultView.ToTable();
                }
                else
                {
                    // Outside angle 50, rows are returned in descending GCLRATE order only. Rows
                    // with equal rates come out in whatever order the sorted view gives them.
                    larsDatatable1.DefaultView.Sort = "GCLRATE desc";
                    larsDatatable1 = larsDatatable1.DefaultView.ToTable();
                }


                // The name is set on the sorted copy that ToTable returned, which is the table
                // written into the dataset.
                larsDatatable1.TableName = "BENEFICIARY_DETAILS";
                // Copy gives the dataset its own table; mIspdatatable is added without a copy, as
                // a DataTable can belong to only one DataSet.
                mydataset.Tables.Add(larsDatatable1.Copy());

                // In case of amendment , the preview will not suffice since its using the amended data , so we are keeping the original data available to build the amendment file independently
                // on the amendment screen
                larsDatatable2.TableName = "ORIGINALDATA";
                // A copy is added, so the request rows in the dataset carry the two-column primary
                // key set earlier but are separate from the table used for lookups.
                mydataset.Tables.Add(larsDatatable2.Copy());

                mIspdatatable.TableName = "USERLOCKEDHOLDING";
                // The same table object that was filled and edited above is returned, with every
                // row marked as unchanged.
                mydataset.Tables.Add(mIspdatatable);
                // The tables come in a fixed order: beneficiary details, original request data,
                // then the holdings table. Callers can find them by name or by index.
                return mydataset;
            }
            catch (Exception loError)
            {
                // The line number stays 0 unless the stack trace text matches the phrase tested
                // below.
                int lnerrorLinenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loError.StackTrace, "as near as i can figure "))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loError.StackTrace, "as near as i can figure ").Index > 0)
                    {
                        lnerrorLinenumber = Convert.ToInt32(loError.StackTrace.Substring(loError.StackTrace.IndexOf("in line ", 0) + 6));
                    }
                }
                // The message combines the exception text and the method name, which is taken by
                // reflection at run time.
                loLdcommon.gcErrormessage = "Exception caught while querying references > " + loError.Message + Environment.NewLine + "Error In Procedure " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line Number  " + lnerrorLinenumber;
                // The log receives the method name, stack trace, message, firm number, user ID and
                // lcSqlstatement. lcSqlstatement is empty before the first DELETE, holds the
                // DELETE text until the union query is started, and holds the query text after
                // that.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, loError.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlstatement);
                // On any failure the connection is closed and null returned; gcErrormessage and
                // the error log hold the reason along with the last SQL text built.
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                // The REQ_ISIN deletions that ran before the failure are not undone here, because
                // no transaction is started in this method.
                return null;
            }
        }

        /// <summary>
        /// Doubles single quotes for use inside a SQL string literal; null comes back as null.
        /// Example: a'b becomes a''b.
        /// </summary>
        private static string SqlQuote(string tcValue)
        {
            // Used for every value placed inside a quoted IN list, so a name containing a single
            // quote stays within its literal. Example: O'Neil becomes O''Neil.
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
