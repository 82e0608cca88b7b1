/*
 * Builds one Oracle SELECT by joining fixed fragments from acssqlcommonfilters, adds a branch
 * filter chosen from the session flags on loLdcommon, and fills a DataTable through the shared
 * adapter. It then recomputes a net quantity for each row from its transaction-type column and
 * deletes every row whose computed value equals the recorded net. Only rows that disagree are
 * returned. It needs an open gcConn and must not run as a 32-bit process on a 64-bit OS. Any
 * failure, including a refused precondition, sets gcErrormessage and returns null; the exception
 * path also closes the connection and writes to the error log.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;

using System.Reflection;
using System.Text.RegularExpressions;


namespace tranpluspos
{
    /// <summary>
    /// Performed certain pos Transactions/ Activities
    /// </summary>
    public partial class tranposplus
    {

        /// <summary>
        /// Purpose is to fetch the lot transaction entries whose computed net quantity differs from the recorded quantity
        /// </summary>
        /// <param name="tnAngleselection">Angle selection</param>
        /// <param name="loLdcommon">Common session and connection object</param>
        /// <returns></returns>
        public DataTable updatelottransaction(int tnAngleselection, Ldcommon.ldclasslibrary loLdcommon)
        {

            // Starts empty so that the catch block can log however much of the SQL text had been
            // built when the failure happened.
            string lcSqlCommand = string.Empty;
            DataTable loDataTable;
            // lcGroup is the branch filter for the first half of the query, lcGroup1 the branch
            // filter for the second half, and lcGroup2 an extra code filter that goes into the
            // first half only; when no branch rule applies all three stay empty.
            string lcGroup, lcGroup1, lcGroup2;
            int lnCount;
            double lnNetamt;
            int lnLine_no = 0;

            try
            {


                // This path appends to gcErrormessage and keeps any earlier text, while the 64-bit
                // check below overwrites it.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage += RALNONOCommon.acslabelcaptions.UNABLE_TO_CONNECT;
                    return null;
                }
                // Only a 32-bit process on a 64-bit OS is refused; a 32-bit OS or a 64-bit process
                // goes on, and the open connection is closed before returning.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = RALNONOCommon.acssqlcommonfilters.WARNING_FLAG_64BIT_CONNECTION;
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                loDataTable = new DataTable();
                lcGroup = "";
                lcGroup1 = "";
                lcGroup2 = "";

                // Branch filters are built only when the first character of gcBranchid equals
                // BRANCHID_ALL and the whole id is not BRANCHID_ALLHO; every other id leaves the
                // three groups empty, so the query is filtered by firm number alone.
                if (loLdcommon.gcBranchid.Substring(0, 1) == RALNONOCommon.acssqlcommonfilters.BRANCHID_ALL)
                {

                    if (loLdcommon.gcBranchid != RALNONOCommon.acssqlcommonfilters.BRANCHID_ALLHO)
                    {

                        // gnSubho == 1 builds filters from the sub-branch arrays; any other value
                        // falls through to the single gcBranchcode filter.
                        if (loLdcommon.gnSubho == 1)
                        {
                            lnCount = 1;
                            // Codes are listed inline when there are at most 75 sub-branches or
                            // the login is individual; a larger list uses the LIVE variant
                            // instead, which passes firm number and user id, joined by
                            // SUBHO_USERID_SEPARATOR, into IN_SUBHO_QUERY rather than naming each
                            // code.
                            if (loLdcommon.gaSubbranchho.Length <= 75 || loLdcommon.gnIndividuallogin == 1)
                            {
                                lcGroup = RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNSUBBRANCHHO;
                                lcGroup1 = RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNSUBBRANCHHO;
                                lnCount = 0;
                                // Each code gets the SINGLE_QUOTE prefix in lcGroup and the
                                // UPDATESUMSUBOBRANCHHO prefix in lcGroup1, each followed by
                                // COMMA. A non-blank next entry adds DOT; a blank next entry adds
                                // NEXTPARA and stops. For {"A","B",""} this gives A, DOT, B,
                                // NEXTPARA and breaks at index 1. For {"A","B"} the loop ends
                                // after B with no NEXTPARA.
                                for (; lnCount <= loLdcommon.gaSubbranchho.Length - 1; lnCount++)
                                {
                                    lcGroup = lcGroup + RALNONOCommon.acssqlcommonfilters.SINGLE_QUOTE + loLdcommon.gaSubbranchho[lnCount] + RALNONOCommon.acssqlcommonfilters.COMMA;
                                    lcGroup1 = lcGroup1 + RALNONOCommon.acssqlcommonfilters.UPDATESUMSUBOBRANCHHO + loLdcommon.gaSubbranchho[lnCount] + RALNONOCommon.acssqlcommonfilters.COMMA;
                                    if (lnCount + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchho[lnCount + 1].Trim() != string.Empty)
                                        {
                                            lcGroup += RALNONOCommon.acssqlcommonfilters.DOT;
                                            lcGroup1 += RALNONOCommon.acssqlcommonfilters.DOT;

                                        }
                                        else
                                        {
                                            lcGroup += RALNONOCommon.acssqlcommonfilters.NEXTPARA;
                                            lcGroup1 += RALNONOCommon.acssqlcommonfilters.NEXTPARA;
                                            break;
                                        }

                                    }
                                }
                            }
                            else
                            {
                                lcGroup = RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNSUBBRANCHHOLIVE;
                                lcGroup += RALNONOCommon.acssqlcommonfilters.PARE + loLdcommon.gcFirmnumber + RALNONOCommon.acssqlcommonfilters.SUBHO_USERID_SEPARATOR + loLdcommon.gcUserid + RALNONOCommon.acssqlcommonfilters.COMMA;
                                lcGroup += RALNONOCommon.acssqlcommonfilters.IN_SUBHO_QUERY;
                                lcGroup1 = RALNONOCommon.acssqlcommonfilters.UPDATESUMSUBOBRANCHHOLIVE;
                                lcGroup1 += RALNONOCommon.acssqlcommonfilters.PARE + loLdcommon.gcFirmnumber + RALNONOCommon.acssqlcommonfilters.SUBHO_USERID_SEPARATOR + loLdcommon.gcUserid + RALNONOCommon.acssqlcommonfilters.COMMA;
                                lcGroup1 += RALNONOCommon.acssqlcommonfilters.IN_SUBHO_QUERY;
                            }

                            // The extra code filter is built when any one of the eight filter
                            // flags is 1, and it reads gaSubbranchcode rather than gaSubbranchho.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1 || loLdcommon.gnCrossdealerfilter == 1)
                            {
                                lnCount = 0;
                                // lcGroup2 always starts with the same UPDATELOTTRNSUBBRANCHHO
                                // prefix that lcGroup uses, so the first half of the query carries
                                // this prefix twice when both are built.
                                lcGroup2 += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNSUBBRANCHHO;
                                lnCount = 0;
                                for (; lnCount <= loLdcommon.gaSubbranchcode.Length - 1; lnCount++)
                                {

                                    // Only one prefix is used per run, picked in this fixed order:
                                    // family, sub-family, dealer, current dealer, cross dealer,
                                    // team leader, introducer, and relationship as the fallback.
                                    // With family and dealer both set, only family applies. The
                                    // cross-dealer branch writes each code twice, once after the
                                    // dealer prefix and once after the cross-dealer prefix.
                                    if (loLdcommon.gnFamilyfilter == 1)
                                        lcGroup2 = lcGroup2 + RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCODEFILTER_FAMILY + loLdcommon.gaSubbranchcode[lnCount] + RALNONOCommon.acssqlcommonfilters.COMMA;
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                        lcGroup2 = lcGroup2 + RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCODEFILTER_SUBFAMILY + loLdcommon.gaSubbranchcode[lnCount] + RALNONOCommon.acssqlcommonfilters.COMMA;
                                    else if (loLdcommon.gnDealerfilter == 1)
                                        lcGroup2 = lcGroup2 + RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCODEFILTER_DEALER + loLdcommon.gaSubbranchcode[lnCount] + RALNONOCommon.acssqlcommonfilters.COMMA;
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                        lcGroup2 = lcGroup2 + RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCODEFILTER_CURDEALER + loLdcommon.gaSubbranchcode[lnCount] + RALNONOCommon.acssqlcommonfilters.COMMA;
                                    else if (loLdcommon.gnCrossdealerfilter == 1)
                                        lcGroup2 = lcGroup2 + RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCODEFILTER_DEALER + loLdcommon.gaSubbranchcode[lnCount] + RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCODEFILTER_CrossDEALER + loLdcommon.gaSubbranchcode[lnCount] + RALNONOCommon.acssqlcommonfilters.COMMA;
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                        lcGroup2 = lcGroup2 + RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCODEFILTER_TEAM_LEADER + loLdcommon.gaSubbranchcode[lnCount] + RALNONOCommon.acssqlcommonfilters.COMMA;
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                        lcGroup2 = lcGroup2 + RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCODEFILTER_INTRODUCER + loLdcommon.gaSubbranchcode[lnCount] + RALNONOCommon.acssqlcommonfilters.COMMA;
                                    else
                                        lcGroup2 = lcGroup2 + RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCODEFILTER_RELSHIP + loLdcommon.gaSubbranchcode[lnCount] + RALNONOCommon.acssqlcommonfilters.COMMA;


                                    // This uses the same separator rule as the sub-branch loop
                                    // above: DOT before a non-blank next code, NEXTPARA and an
                                    // early stop before a blank one.
                                    if (lnCount + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnCount + 1].Trim() != string.Empty)
                                        {
                                            lcGroup2 += RALNONOCommon.acssqlcommonfilters.DOT;
                                        }
                                        else
                                        {
                                            lcGroup2 += RALNONOCommon.acssqlcommonfilters.NEXTPARA;
                                            break;
                                        }

                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without sub-branch HO, one branch code is used with the plain
                            // sub-branch prefixes; no SINGLE_QUOTE is added here, and lcGroup2
                            // stays empty.
                            lcGroup = RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNSUBBRANCH + loLdcommon.gcBranchcode + RALNONOCommon.acssqlcommonfilters.COMMA;
                            lcGroup1 = RALNONOCommon.acssqlcommonfilters.UPDATESUMSUBOBRANCH + loLdcommon.gcBranchcode + RALNONOCommon.acssqlcommonfilters.COMMA;
                        }
                    }
                }

                // The query is made of two halves joined in this exact order; each fragment
                // follows on from the one before, so moving or dropping a fragment changes the SQL
                // that Oracle receives.
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNSELECT;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNFROM;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_LEFT1;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_BILL;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_LEFT2;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF1;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF2;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF3;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF4;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF5;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF6;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF7;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF8A;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF9;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF9B;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF10;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF11;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF12;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF13;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF14;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF15;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF16;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF17;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF18;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNSELECT_MULTIF1B;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF19;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF20;
                // The firm number is concatenated straight into the SQL text, followed by AND and
                // then the branch and code groups, which CLOSE_PARE closes.
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM1 + loLdcommon.gcFirmnumber + RALNONOCommon.acssqlcommonfilters.AND;
                lcSqlCommand += lcGroup + lcGroup2 + RALNONOCommon.acssqlcommonfilters.CLOSE_PARE;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD1;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD2;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD3;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD4;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD5;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD6;
                // The second half repeats MULTIF1 through MULTIF11 in the same order as the first
                // half.
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF1;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF2;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF3;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF4;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF5;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF6;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF7;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF8A;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF9;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF9B;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF10;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF11;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD7;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD8;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD9;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD10;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNCOMMON_MULTIF16;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD11;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD12;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNSELECT_MULTIF1B;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD13;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2_CROSSACNOTCOD14;
                // The second half is filtered by firm number and lcGroup1 only; the code filter in
                // lcGroup2 is never applied here.
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM3 + loLdcommon.gcFirmnumber + RALNONOCommon.acssqlcommonfilters.AND;
                lcSqlCommand += lcGroup1 + RALNONOCommon.acssqlcommonfilters.CLOSE_PARE;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM2;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM4;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM5;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM6;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM7;
                lcSqlCommand += RALNONOCommon.acssqlcommonfilters.UPDATELOTTRNWHERE_COMM8;

                // The adapter is stored on the shared loLdcommon.moDataadapter, replacing any
                // earlier one, and runs on the connection checked as open above.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlCommand, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDataTable);

                // The loop walks the rows backwards. Rows loaded by Fill are marked unchanged, so
                // Delete only flags them for removal and AcceptChanges removes them after the
                // loop.
                for (lnCount = loDataTable.Rows.Count - 1; lnCount >= 0; lnCount--)
                {
                    // lnNetamt is reset to 0 for every row. A type that matches no case keeps 0,
                    // so such a row is dropped only when its recorded net is also 0.
                    lnNetamt = 0;
                    if (loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_INSUR_NO2].ToString().Trim() != null)
                    {

                        // The trimmed type value picks one of three formulas: delegate to
                        // Qtytounitconversion, a two-factor ratio, or a three-factor ratio.
                        switch (loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_INSUR_NO2].ToString().Trim())
                        {
                            case RALNONOCommon.acssqlcommonfilters.BUY:
                            case RALNONOCommon.acssqlcommonfilters.R:
                            case RALNONOCommon.acssqlcommonfilters.SELL:
                            case RALNONOCommon.acssqlcommonfilters.N:
                            case RALNONOCommon.acssqlcommonfilters.ST:
                            case RALNONOCommon.acssqlcommonfilters.BEFO:
                            case RALNONOCommon.acssqlcommonfilters.DEFA:
                                // Passes the quantity, two text columns, the ANGLE_CHANGE_FROM
                                // value and the untrimmed type to loLdcommon.Qtytounitconversion,
                                // and uses its return value unchanged.
                                lnNetamt = loLdcommon.Qtytounitconversion(Convert.ToDouble(loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_SQ_QT_MT3]), loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_SQ_INSU_NO2].ToString().Trim(), loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_SQ_INSU_DATE2].ToString().Trim(), Convert.ToDouble(loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_ANGLE_CHANGE_FROM]), loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_INSUR_NO2].ToString());
                                break;
                            case RALNONOCommon.acssqlcommonfilters.BUYL:
                            case RALNONOCommon.acssqlcommonfilters.SELLL:
                            case RALNONOCommon.acssqlcommonfilters.BEFOL:
                            case RALNONOCommon.acssqlcommonfilters.DEFAL:
                                lnNetamt = Convert.ToDouble(loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_SQ_QT_MT3]) * Convert.ToDouble(loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_ANGLE_CHANGE_143]) / (Convert.ToDouble(loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_ANGLE_CHANGE_FRM_DATE]) * Convert.ToDouble(loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_ANGLE_CHANGE_FRM_TYPE]));
                                break;
                            case RALNONOCommon.acssqlcommonfilters.BUYC:
                            case RALNONOCommon.acssqlcommonfilters.SELLC:
                                // This formula adds ANGLE_CHANGE_GROUP to the top and
                                // ANGLE_CHANGE_TOTYPE to the bottom. For example, 100 × 2 × 3 / (4
                                // × 5 × 6) = 5.
                                lnNetamt = Convert.ToDouble(loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_SQ_QT_MT3]) * Convert.ToDouble(loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_ANGLE_CHANGE_143]) * Convert.ToDouble(loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_ANGLE_CHANGE_GROUP]) / (Convert.ToDouble(loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_ANGLE_CHANGE_FRM_DATE]) * Convert.ToDouble(loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_ANGLE_CHANGE_FRM_TYPE]) * Convert.ToDouble(loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_ANGLE_CHANGE_TOTYPE]));
                                break;
                        }

                    }

                    // A zero divisor produces Infinity or NaN. Such rows are kept, and the guard
                    // also stops Convert.ToDecimal from throwing an OverflowException on them.
                    // Both sides are converted to decimal and compared for exact equality, not
                    // within a tolerance.
                    if (!double.IsNaN(lnNetamt) && !double.IsInfinity(lnNetamt) && Convert.ToDecimal(lnNetamt) == Convert.ToDecimal(Convert.ToDouble(loDataTable.Rows[lnCount][RALNONOCommon.acslabelcaptions.LABEL_CAPTION_MANUAL_NET])))
                    {
                        loDataTable.Rows[lnCount].Delete();
                    }
                }




                // Removes the flagged rows, so the returned table holds only mismatched rows with
                // no pending changes.
                loDataTable.AcceptChanges();
                return loDataTable;
            }//end try
            catch (Exception ex)
            {
                // The line number stays 0 unless SEARCH_CLS_FILE matches somewhere after the start
                // of the stack trace; only then is the text found after CAREOF, plus a fixed
                // offset, read as an integer.
                lnLine_no = 0;
                if (Regex.IsMatch(ex.StackTrace, RALNONOCommon.acsregularexpressionvariables.SEARCH_CLS_FILE))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, RALNONOCommon.acsregularexpressionvariables.SEARCH_CLS_FILE).Index > 0)
                    {
                        lnLine_no = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(RALNONOCommon.acslabelcaptions.CAREOF, 0) + 6));
                    }
                }
                // Overwrites any earlier message with the error text, the method name from
                // reflection, and the parsed line number.
                loLdcommon.gcErrormessage = RALNONOCommon.acslabelcaptions.ERROR + ex.Message + Environment.NewLine + RALNONOCommon.acslabelcaptions.METHOD + MethodBase.GetCurrentMethod().Name + RALNONOCommon.acslabelcaptions.LINENO + lnLine_no;
                // The shared connection is closed here, so a caller must reopen gcConn before
                // using loLdcommon for more database work.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Logs the stack trace, the message, the firm, the user id joined directly to the
                // login IP address, and the SQL text as far as it was built.
                loLdcommon.WriteToErrorLog(RALNONOCommon.acsfilesname.FILENAME_ALDERIA_RUNTIME, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, lcSqlCommand);

                return null;
            }//end catch block
        }
    }
}
