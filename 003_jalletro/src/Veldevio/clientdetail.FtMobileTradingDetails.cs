/*
 * Builds one Oracle query over client payment accounts for a firm, runs it and returns the rows
 * (company id, parent id, hear-about code, industry id) as a DataTable. Before building anything,
 * it checks that the shared connection on loLdcommon is already open and that a 64-bit OS is
 * running a 64-bit process. The SQL text is put together by string concatenation, and the flags
 * tnOnlymodified, tcVersioncontrol, tnConverttoonline and tnEntiredate choose which parts are
 * added. Results come back through an OracleDataAdapter kept on loLdcommon, while failures return
 * null with a code or detail in gcErrormessage.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Data;
using System.Text.RegularExpressions;
using Ldcommon;

namespace Veldevio
{
    public partial class clientdetail
    {
        
         #region CLIENTS TO SHIP
        //This function gets all the information related to clients. General and trading                                           
        public DataTable getFtMobiletradingdet(string tcFirmfilter, ldclasslibrary loLdcommon, int tnEntiredate,
                                                DateTime tdStartdate, DateTime tdEnddate, string tcVersioncontrol, 
                                                int tnConverttoonline, int tnOnlymodified)
        {
            // Declared outside the try so the catch block can pass whatever query text was built
            // so far to the error log; it is still empty if the failure came before the SQL was
            // assembled.
            string lcCmd = string.Empty;
            DataTable ldrsExportdata = new DataTable();
            // Only assigned in the catch block, where it holds the line number parsed from the
            // exception's stack trace.
            int lnlinenumber;

            try
            {
                // Precondition: the caller must open gcConn first, because this method never opens
                // it. Here it leaves the connection as it is and returns null with a code in
                // gcErrormessage.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "CONNECTION_NOT_OPEN";//**  CONNECTON IS NOT OPEN
                    return null;
                }

                // A 32-bit process on a 64-bit OS is rejected, and the check is skipped entirely
                // on a 32-bit OS. This path closes the connection before returning, so the caller
                // must reopen it before trying again.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "THIS_APPLICATION_REQUIRE_A_64_BIT_ORACLE_CLIENT";//** This Application Require 64 Bit Oracle Client
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                lcCmd = "";

                // ---------------------------------------------------- // 
                // Select only new and modified clients based on last import date
                // ---------------------------------------------------- // 
                if (tnOnlymodified == 1)
                {
                    // With tnOnlymodified equal to 1, this select is written first, and the main
                    // select further down is appended straight after it with +=, so both texts end
                    // up in the same command string.
                    lcCmd = " Select distinct cpay.company_id, cpay.parent_id, h.hearabout_code, cpay.industry_id   ";

                    lcCmd += " from client_payment_account cpay         ";
                    lcCmd += " 	left join code_hearabout h on cpay.code_hearabout_id=h.code_hearabout_id             ";
                    // :firm_number is a bind variable that appears many times. BindByName (set
                    // before execution) lets the one named parameter fill every occurrence.
                    lcCmd += " left join client_address ad on cpay.entity_id = ad.entity_id and cpay.company_id = ad.company_id and :firm_number = ad.firm_number";
                    // Matches the destination address whose owning office is the ordering office
                    // of the client's address row ad.
                    lcCmd += " left join client_address ship on cpay.entity_id = ship.entity_id and ad.order_office_location_id = ship.document_owning_office and cpay.company_id  = ship.company_id and :firm_number = ship.firm_number and ship.address_type='DESTINATN'";
                    // Lab report addresses are matched on entity and company, with type 'LAB REPT'
                    // and default_record -1; -1 marks the default record throughout this query.
                    lcCmd += " left join client_address z on cpay.entity_id=z.entity_id and cpay.company_id=z.company_id and z.address_type = 'LAB REPT' and z.default_record = -1             ";
                    lcCmd += " left join system_language lang on cpay.language_id = lang.language_id and 1 = 1 ";
                    lcCmd += " left join company_default_linked_files info on cpay.entity_id = info.entity_id and cpay.company_id = info.company_id and :firm_number = info.firm_number";
                    lcCmd += " left join system_code_table cv on 'PREFERRED_SALES_CONTACTS' = cv.code_type and 'TECHNICAL' = cv.code and cv.internal_code <> 'LAB TO LAB' ";
                    // nvl takes cv.LONG_DESC and falls back to cv.internal_code when it is null,
                    // so the file code to match comes from whichever is set.
                    lcCmd += " left join company_default_linked_files ord on cpay.entity_id = ord.entity_id and cpay.company_id = ord.company_id and :firm_number = ord.firm_number and ord.file_code = nvl(cv.LONG_DESC, cv.internal_code) and min(ora.SORT_SEQUENCE) over (partition by cpay.company_id, info.person_id) = ord.sort_sequence";

                    lcCmd += " left join client_address bi on cpay.entity_id = bi.entity_id and cpay.company_id  = bi.company_id and :firm_number = bi.firm_number and bi.address_type = 'BILLING' and bi.default_record = -1  ";
                    lcCmd += " left join code_state_province ord on ord.state_province_code = ship.state_province_id and ord.country_id = ship.country_id ";
                    lcCmd += " left join (select FIRM_NUMBER, ENTITY_ID, COMPANY_ID, ADDRESS_SEQUENCE, ADDRESS_TYPE, CARE_OF, extended_delivery_instructions, coalesce(ADDRESS1, SUITE, LINE1) as Add1, COALESCE(ADDRESS2, LINE2) add2, COALESCE(ADDRESS3, LINE3) add3, COALESCE(ADDRESS4, LINE4) add4, CITY, upper(state_province_id) as[state_province_id], COUNTRY_ID, COUNTY_POSTAL_CODE_ID, POSTAL_CODE, time_zone_code, ADDRESSEE, upper(ADDRESS_LINE_1)[ADDRESS_LINE_1], ADDRESS_LINE_2, ADDRESS_LINE_3, ADDRESS_LINE_4, EMAILADDR_1, EMAILADDR_2, TELEPHONE_AREA_1, TELEPHONE_NO_1, TELEPHONE_ARES_3, TELEPHONE_NO_3, FAX_AREA_1, FAX_1, FAX_AREA_4, FAX_4 FROM firm1.client_address where default_record = -1 GROUP BY CITY, upper(state_province_id),upper(ADDRESS_LINE_1), ADDRESSEE, FIRM_NUMBER, ENTITY_ID, COMPANY_ID, ADDRESS_SEQUENCE, ADDRESS_TYPE, CARE_OF, extended_delivery_instructions, COUNTRY_ID, COUNTY_POSTAL_CODE_ID, POSTAL_CODE, time_zone_code, ADDRESS_LINE_2, ADDRESS_LINE_3, ADDRESS_LINE_4, EMAILADDR_1, EMAILADDR_2, TELEPHONE_AREA_1, TELEPHONE_NO_1, TELEPHONE_ARES_3, TELEPHONE_NO_3, FAX_AREA_1, FAX_1, FAX_AREA_4, FAX_4, coalesce(ADDRESS1, SUITE, LINE1), coalesce(ADDRESS2, LINE2), coalesce(ADDRESS3, LINE3), coalesce(ADDRESS4, LINE4)) toadd";
                    lcCmd += " on toadd.entity_id = cpay.entity_id and toadd.company_id = cpay.company_id  and toadd.address_type = 'BILLING' and toadd.default_record = -1     ";
                    // The derived table toadd1 is the same projection restricted to default_record
                    // 0, giving the client's non-default billing addresses next to the default
                    // ones.
                    lcCmd += " left join (select FIRM_NUMBER, ENTITY_ID, COMPANY_ID, ADDRESS_SEQUENCE, ADDRESS_TYPE, CARE_OF, extended_delivery_instructions, coalesce(ADDRESS1, SUITE, LINE1) as Add1, COALESCE(ADDRESS2, LINE2) add2, COALESCE(ADDRESS3, LINE3) add3, COALESCE(ADDRESS4, LINE4) add4, CITY, upper(state_province_id) as[state_province_id], COUNTRY_ID, COUNTY_POSTAL_CODE_ID, POSTAL_CODE, time_zone_code, ADDRESSEE, upper(ADDRESS_LINE_1)[ADDRESS_LINE_1], ADDRESS_LINE_2, ADDRESS_LINE_3, ADDRESS_LINE_4, EMAILADDR_1, EMAILADDR_2, TELEPHONE_AREA_1, TELEPHONE_NO_1, TELEPHONE_ARES_3, TELEPHONE_NO_3, FAX_AREA_1, FAX_1, FAX_AREA_4, FAX_4 FROM firm1.client_address where default_record = 0 GROUP BY CITY, upper(state_province_id),upper(ADDRESS_LINE_1), ADDRESSEE, FIRM_NUMBER, ENTITY_ID, COMPANY_ID, ADDRESS_SEQUENCE, ADDRESS_TYPE, CARE_OF, extended_delivery_instructions, COUNTRY_ID, COUNTY_POSTAL_CODE_ID, POSTAL_CODE, time_zone_code, ADDRESS_LINE_2, ADDRESS_LINE_3, ADDRESS_LINE_4, EMAILADDR_1, EMAILADDR_2, TELEPHONE_AREA_1, TELEPHONE_NO_1, TELEPHONE_ARES_3, TELEPHONE_NO_3, FAX_AREA_1, FAX_1, FAX_AREA_4, FAX_4, coalesce(ADDRESS1, SUITE, LINE1), coalesce(ADDRESS2, LINE2), coalesce(ADDRESS3, LINE3), coalesce(ADDRESS4, LINE4)) toadd1     ";
                    lcCmd += " on toadd1.entity_id = cpay.entity_id and toadd1.company_id = cpay.company_id  and toadd1.address_type = 'BILLING' and toadd1.default_record = 0     ";

                    lcCmd += " where :firm_number = cpay.firm_number ";
                    // Dates go out as text in MM/dd/yyyy form and are parsed back by to_date with
                    // the matching mask, so only the day is compared and any time of day is
                    // dropped. The two bounds are joined with "or" and closed by the parenthesis
                    // appended below.
                    lcCmd = lcCmd + " and (cpay.date_modified >= to_date('" + tdStartdate.ToString("MM/dd/yyyy") + "','mm/dd/yyyy') ";
                    lcCmd = lcCmd + " or cpay.date_modified <= to_date('" + tdEnddate.ToString("MM/dd/yyyy") + "','mm/dd/yyyy') ";
                    lcCmd += ")";
                }

                // The main select is added on every call. Its inner joins keep only accounts that
                // have a client address row and a client role row with client_flag 1.
                lcCmd += " Select distinct cpay.company_id, cpay.parent_id, h.hearabout_code, cpay.industry_id  ";

                lcCmd += " from client_payment_account cpay          ";
                lcCmd += " 	inner join client_address ad on cpay.entity_id = ad.entity_id and cpay.company_id = ad.company_id and :firm_number = ad.firm_number";
                // Besides the role match, this join also restricts ad to its default record (-1).
                lcCmd += " 	inner join client_company_role r on cpay.entity_id=r.entity_id and cpay.company_id=r.company_id and :firm_number = r.firm_number and 1 = r.client_flag and ad.ADDRESS_TYPE = nvl(sa.long_desc, sa.internal_code) and ad.default_record = -1";
                lcCmd += " left join code_hearabout h on cpay.code_hearabout_id=h.code_hearabout_id             ";
                lcCmd += " left join client_address ship on cpay.entity_id = ship.entity_id and ad.order_office_location_id = ship.document_owning_office and cpay.company_id  = ship.company_id and :firm_number = ship.firm_number and ship.address_type='DESTINATN'";
                lcCmd += " left join client_address z on cpay.entity_id=z.entity_id and cpay.company_id=z.company_id and z.address_type = 'LAB REPT' and z.default_record = -1             ";
                
                // Looks up the office entity of the ordering office and then its client user row
                // with record_sufix 1.
                lcCmd += " 	left join system_office_entity e on ad.order_office_location_id = e.office_location_id    ";
                lcCmd += " 	left join client_user u on e.entity_id = u.entity_id and :firm_number = u.firm_number and u.record_sufix = 1     ";
                lcCmd += " left join system_language lang on cpay.language_id = lang.language_id and 1 = 1 ";

                lcCmd += " left join company_default_linked_files info on cpay.entity_id = info.entity_id and cpay.company_id = info.company_id and :firm_number = info.firm_number";

                lcCmd += " left join system_code_table cv on 'PREFERRED_SALES_CONTACTS' = cv.code_type and 'TECHNICAL' = cv.code and cv.internal_code <> 'LAB TO LAB' ";
                lcCmd += " left join company_default_linked_files ord on cpay.entity_id = ord.entity_id and cpay.company_id = ord.company_id and :firm_number = ord.firm_number and ord.file_code = nvl(cv.LONG_DESC, cv.internal_code) and min(ora.SORT_SEQUENCE) over (partition by cpay.company_id, info.person_id) = ord.sort_sequence";

                lcCmd += " left join client_address bi on cpay.entity_id = bi.entity_id and cpay.company_id  = bi.company_id and :firm_number = bi.firm_number and bi.address_type = 'BILLING' and bi.default_record = -1  ";
                lcCmd += " left join code_state_province ord on ord.state_province_code = ship.state_province_id and ord.country_id = ship.country_id ";
                lcCmd += " left join (select FIRM_NUMBER, ENTITY_ID, COMPANY_ID, ADDRESS_SEQUENCE, ADDRESS_TYPE, CARE_OF, extended_delivery_instructions, coalesce(ADDRESS1, SUITE, LINE1) as Add1, COALESCE(ADDRESS2, LINE2) add2, COALESCE(ADDRESS3, LINE3) add3, COALESCE(ADDRESS4, LINE4) add4, CITY, upper(state_province_id) as[state_province_id], COUNTRY_ID, COUNTY_POSTAL_CODE_ID, POSTAL_CODE, time_zone_code, ADDRESSEE, upper(ADDRESS_LINE_1)[ADDRESS_LINE_1], ADDRESS_LINE_2, ADDRESS_LINE_3, ADDRESS_LINE_4, EMAILADDR_1, EMAILADDR_2, TELEPHONE_AREA_1, TELEPHONE_NO_1, TELEPHONE_ARES_3, TELEPHONE_NO_3, FAX_AREA_1, FAX_1, FAX_AREA_4, FAX_4 FROM firm1.client_address where default_record = -1 GROUP BY CITY, upper(state_province_id),upper(ADDRESS_LINE_1), ADDRESSEE, FIRM_NUMBER, ENTITY_ID, COMPANY_ID, ADDRESS_SEQUENCE, ADDRESS_TYPE, CARE_OF, extended_delivery_instructions, COUNTRY_ID, COUNTY_POSTAL_CODE_ID, POSTAL_CODE, time_zone_code, ADDRESS_LINE_2, ADDRESS_LINE_3, ADDRESS_LINE_4, EMAILADDR_1, EMAILADDR_2, TELEPHONE_AREA_1, TELEPHONE_NO_1, TELEPHONE_ARES_3, TELEPHONE_NO_3, FAX_AREA_1, FAX_1, FAX_AREA_4, FAX_4, coalesce(ADDRESS1, SUITE, LINE1), coalesce(ADDRESS2, LINE2), coalesce(ADDRESS3, LINE3), coalesce(ADDRESS4, LINE4)) toadd";
                lcCmd += " on toadd.entity_id = cpay.entity_id and toadd.company_id = cpay.company_id  and toadd.address_type = 'BILLING' and toadd.default_record = -1     ";
                lcCmd += " left join (select FIRM_NUMBER, ENTITY_ID, COMPANY_ID, ADDRESS_SEQUENCE, ADDRESS_TYPE, CARE_OF, extended_delivery_instructions, coalesce(ADDRESS1, SUITE, LINE1) as Add1, COALESCE(ADDRESS2, LINE2) add2, COALESCE(ADDRESS3, LINE3) add3, COALESCE(ADDRESS4, LINE4) add4, CITY, upper(state_province_id) as[state_province_id], COUNTRY_ID, COUNTY_POSTAL_CODE_ID, POSTAL_CODE, time_zone_code, ADDRESSEE, upper(ADDRESS_LINE_1)[ADDRESS_LINE_1], ADDRESS_LINE_2, ADDRESS_LINE_3, ADDRESS_LINE_4, EMAILADDR_1, EMAILADDR_2, TELEPHONE_AREA_1, TELEPHONE_NO_1, TELEPHONE_ARES_3, TELEPHONE_NO_3, FAX_AREA_1, FAX_1, FAX_AREA_4, FAX_4 FROM firm1.client_address where default_record = 0 GROUP BY CITY, upper(state_province_id),upper(ADDRESS_LINE_1), ADDRESSEE, FIRM_NUMBER, ENTITY_ID, COMPANY_ID, ADDRESS_SEQUENCE, ADDRESS_TYPE, CARE_OF, extended_delivery_instructions, COUNTRY_ID, COUNTY_POSTAL_CODE_ID, POSTAL_CODE, time_zone_code, ADDRESS_LINE_2, ADDRESS_LINE_3, ADDRESS_LINE_4, EMAILADDR_1, EMAILADDR_2, TELEPHONE_AREA_1, TELEPHONE_NO_1, TELEPHONE_ARES_3, TELEPHONE_NO_3, FAX_AREA_1, FAX_1, FAX_AREA_4, FAX_4, coalesce(ADDRESS1, SUITE, LINE1), coalesce(ADDRESS2, LINE2), coalesce(ADDRESS3, LINE3), coalesce(ADDRESS4, LINE4)) toadd1     ";
                lcCmd += " on toadd1.entity_id = cpay.entity_id and toadd1.company_id = cpay.company_id  and toadd1.address_type = 'BILLING' and toadd1.default_record = 0     ";

                // The comparison is exact and case-sensitive, so any other value, including null,
                // takes the non-version branches below.
                if (tcVersioncontrol == "VERSION_CONTROL")
                {
                    lcCmd += " VERSION_CONTROL_JOIN ";
                }

                // Appended whatever tcVersioncontrol holds.
                lcCmd += " COMMON_JOIN ";

                if (tcVersioncontrol == "VERSION_CONTROL")
                {
                    // tnConverttoonline is read only on this branch: 1 gives ONLINE and any other
                    // value gives OFFLINE.
                    lcCmd = lcCmd + " VERSION_ONLINE_FLAG " + (tnConverttoonline == 1 ? " ONLINE " : " OFFLINE ");
                }
                else
                {
                    // Without version control the flag is always OFFLINE, whatever
                    // tnConverttoonline holds, and DEFAULT_JOINS is added.
                    lcCmd = lcCmd + " ONLINE_FLAG " + " OFFLINE ";
                    lcCmd += " DEFAULT_JOINS ";
                }

                // This where clause must follow all joins; every filter appended after it begins
                // with "and".
                lcCmd += " where :firm_number = cpay.firm_number ";

                // The entered-date token is added only when both flags are 0. A non-zero
                // tnEntiredate means there is no date_entered limit.
                if (tnEntiredate == 0 && tnOnlymodified == 0)
                {
                    lcCmd += " ENTERED_DATE_FILTER ";
                }

                if (tnOnlymodified == 1)
                {
                    // Added only for the modified-clients mode, in which the date_entered range
                    // below is skipped.
                    lcCmd += " MODIFIED_CLIENTS_FILTER ";
                }

                // tcFirmfilter is a list separated by "||". Single quotes are doubled first, then
                // each "||" becomes "','". For example "A1||B2" gives in ('A1','B2'), and an empty
                // string gives in (''). A null filter throws here and ends in the catch block.
                lcCmd = lcCmd + " and cpay.company_number in ('" + tcFirmfilter.Replace("'", "''").Replace("||", "','") + "')";

                if (tnEntiredate == 0 && tnOnlymodified == 0)
                {
                    // Both bounds are inclusive and compare whole days. These two lines go with
                    // the ENTERED_DATE_FILTER token above and use the same condition.
                    lcCmd = lcCmd + " and cpay.date_entered >= to_date('" + tdStartdate.ToString("MM/dd/yyyy") + "','mm/dd/yyyy') ";
                    lcCmd = lcCmd + " and cpay.date_entered <= to_date('" + tdEnddate.ToString("MM/dd/yyyy") + "','mm/dd/yyyy') ";
                }

                // Rows are sorted by company id, so a caller reading the table gets each company's
                // rows together.
                lcCmd += " order by CPAY.company_id";


                int lnFill;

                // The adapter is stored on the shared loLdcommon object and replaces any adapter
                // it held before.
                loLdcommon.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcCmd, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                // The single parameter takes its value from gcFirmnumber, so the firm used by
                // every :firm_number occurrence comes from loLdcommon and not from tcFirmfilter.
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("firm_number", loLdcommon.gcFirmnumber);
                // Fill adds the result rows to ldrsExportdata and returns how many rows it added.
                lnFill = loLdcommon.moDataadapter.Fill(ldrsExportdata);
                // Reports the count as a code. For example, 12 rows gives "REOCRDS_FOUND_12", and
                // zero rows still returns an empty table, not null.
                loLdcommon.gcErrormessage = "REOCRDS_FOUND_" + ldrsExportdata.Rows.Count.ToString();
                // On success the connection stays open, and closing it is left to the caller.
                return ldrsExportdata;
            }

            catch (Exception e)
            {
                // Defaults to 0 when the trace does not end in ":line" and digits, as happens when
                // no line information is available.
                lnlinenumber = 0;
                // Without a multiline option, $ anchors at the end of the whole trace. Its last
                // frame is this method's own frame, because the trace runs from the throw point up
                // to the catching method.
                if (Regex.IsMatch(e.StackTrace, @"\:line \d+$"))
                {
                    if ((Regex.Match(e.StackTrace, @"\:line \d+$").Index) > 0)
                    {
                        // IndexOf finds the first ":line" in the trace, and the offset 6 steps
                        // past ":line" and the space after it to the digits.
                        lnlinenumber = Convert.ToInt32(e.StackTrace.Substring(e.StackTrace.IndexOf(":line", 0) + 6));
                    }

                }
                // Combines the exception message, the method name taken by reflection and the
                // parsed line number into one text for the caller and the log.
                loLdcommon.gcErrormessage = "SERVICE_EXPRT_DATA_SERVICE_ERROR_OCCURRED!_DETAIL:" + e.Message + System.Environment.NewLine + "\tIN:" + System.Reflection.MethodBase.GetCurrentMethod().Name + "\tON LINE: " + lnlinenumber;
                // Closes the connection on any failure, so the caller has to reopen it before the
                // next call.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // Logs the method name, stack trace, message, firm number, user id joined to the
                // login IP address, and the query text built so far.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, e.StackTrace,
                    loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcCmd);

                // Null signals failure, and gcErrormessage holds the cause.
                return null;
            }
        }
         #endregion


    }
}
