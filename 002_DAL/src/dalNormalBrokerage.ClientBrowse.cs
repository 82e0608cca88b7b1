/*
 * Reads client master data for a client-browse screen by building T-SQL text and running it
 * through the shared objDBConn. The option string picks between an equity-client query, a
 * delegated client-interest lookup, and two client-detail queries that differ mainly in column
 * names and a GST filter. Every caller-supplied or user value is embedded as a quoted literal
 * through SqlText. Failures come back as objDBConn.gcErrormessage, which is copied to p_Error and
 * rethrown. The connection is released in a finally block at the end of each call, whatever the
 * outcome.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Galvetro;

namespace DAL
{
    public partial class dalNormalBrokerage : DalDispose
    {


        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. a'b
        /// becomes a''b; Convert.ToString turns a null object into an empty string, giving ''.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Builds one of four result sets, chosen by tcOptionType. SERIESTP3GALVETRO returns the
        /// client-interest table from MasterClientInterest. SERIESTAGSTP3 returns only
        /// GST-applicable clients of the current firm. Any other value returns all clients of the
        /// firm. tnAngleSelection and tcSubString are not read here.
        /// </summary>
        public DataTable GetNormalDeviczalriFenageBrowse(int tnAngleSelection, string tcMainstring, string tcSubString, string tcOptionType, ref string p_Error)
        {
            // Stays null unless a branch fills it; it is returned as is if MasterClientInterest
            // yields nothing.
            DataTable tbl = null;
            string sqrystring = string.Empty;
            try
            {
                // Equity clients (synType starting with EQ) whose branch or sub-broker code
                // contains a code mapped in POseries_map for the user's firm, restricted to
                // digit-only account codes, two excluded codes and a non-empty tcPrimaryKey.
                if (tcOptionType == "SERIESTP3")
                {
                    sqrystring = "";
                    sqrystring += " select  ";
                    sqrystring += " CAST(acClientCode AS VARCHAR(30)),	 ";
                    sqrystring += " CAST(tcSettmFor as VARCHAR(10)),	 ";
                    sqrystring += " synType, synName, synSector, synInstrumentType, synASBA, synElectronicContractNote, ";
                    sqrystring += "  synCircular, synRegistered, synRemisier, synFoam, synPanRequiredU, synPanRequired, ";
                    sqrystring += "  synPanusForLinktrade, synSebiNo, synCentralizedPayout, synSecurityTaxExemption, ";
                    sqrystring += "  synExpiryDate, synExposureMarginForIntraday, synPlansetregistration, ";
                    sqrystring += "  synOptionType  from setmst join mclient1 ";
                    sqrystring += "  on ac_code = acClientCode ";
                    sqrystring += "  WHERE  ";
                    sqrystring += "   Left(synType,2) = 'EQ' And ";
                    // Charindex(...)>0 is a substring test, so the mapped code only has to appear
                    // somewhere inside acbranchcode, not equal it.
                    sqrystring += "  ( EXISTS (Select Ac_code from POseries_map  where Charindex(Ac_code,acbranchcode)>0 And FirmNumber = '" + SqlText(CurrUserObj.FirmNumber) + "' ) OR ";
                    sqrystring += "  EXISTS (Select Ac_code from POseries_map where Charindex(Ac_code,acSubBrokerCode)>0 And FirmNumber = '" + SqlText(CurrUserObj.FirmNumber) + "' )) ";
                    // PATINDEX('%[^0-9]%',x) returns the position of the first non-digit, so 0
                    // means all digits: '1024' passes, '10A4' gives 3 and is dropped; an empty
                    // code also gives 0 and passes.
                    sqrystring += " And PATINDEX('%[^0-9]%',Ac_code)=0 And PATINDEX('%[^0-9]%',Ac_main_code)=0 ";
                    sqrystring += "  And Ac_code <> 'BSEGRAMOH' ";
                    sqrystring += "  And Ac_code <> 'NSEGRAMTRD' ";
                    sqrystring += " And tcPrimaryKey<>'' ";
                    sqrystring += " And ";
                    sqrystring += " ( EXISTS (Select Ac_code from POseries_map  where Charindex(Ac_code,acbranchcode)>0 And FirmNumber = '" + SqlText(CurrUserObj.FirmNumber) + "' ) OR ";
                    sqrystring += " EXISTS (Select Ac_code from POseries_map where Charindex(Ac_code,acSubBrokerCode)>0 And FirmNumber = '" + SqlText(CurrUserObj.FirmNumber) + "' )) ";
                }
                else if (tcOptionType == "SERIESTP3GALVETRO")
                {
                    Kotakaddon galvetro = new Kotakaddon();
                    // Gets the same objDBConn, which the finally block releases; the error check
                    // after the branches still reads objDBConn.gcErrormessage for this path.
                    tbl = MasterClientInterest(objDBConn, "");
                }
                else
                {
                    if (tcOptionType == "SERIESTAGSTP3")
                    {
                        // tcMainstring is turned from a 'from|*|to' pair into a cmdate range
                        // fragment that is spliced into every POCOMMRATE subquery below; Trim
                        // throws if it is null.
                        if (tcMainstring.Trim() != string.Empty)
                        {
                            // Without the |*| separator the split yields one element and
                            // strDate[1] throws IndexOutOfRangeException, so callers must send
                            // both parts, even empty.
                            string[] strDate = tcMainstring.Split(new string[] { "|*|" }, StringSplitOptions.None);
                            if (strDate[0].Trim() != string.Empty && strDate[1].Trim() != string.Empty)
                            {
                                // E.g. d1|*|d2 becomes " and cmdate >= 'd1' and cmdate <= 'd2' ".
                                tcMainstring = " and cmdate >= '" + SqlText(strDate[0]) + "' and cmdate <= '" + SqlText(strDate[1]) + "' ";
                            }
                            else
                            {
                                // If either bound is blank the range is dropped and the subqueries
                                // read all ALLSERIES rates.
                                tcMainstring = string.Empty;
                            }
                        }

                        // GST-applicable clients only: ac_code has spaces stripped, the PAN column
                        // is named PAN, the state columns come from acStateCode and StateType, and
                        // the last column is the constant 'N'.
                        sqrystring = " select ";
                        sqrystring += " 	acTags ";
                        sqrystring += " ,replace(ac_code,' ','') ";
                        sqrystring += " ,CAST(SettmFor as CHAR(10)) as segment   ";
                        // If no non-empty acPanNumberPo exists in the client's ALLSERIES rates
                        // (NULL or '' after isnull), the view's acPan is used; otherwise the PAN
                        // from the rate row with the latest cmdate is taken.
                        sqrystring += " 	,case when isnull( ";
                        sqrystring += "  ( 	 ";
                        sqrystring += " 		select acPanNumberPo  ";
                        sqrystring += " 		from   ";
                        sqrystring += " 		( select cRoundBrokPanPriority, ";
                        sqrystring += " 		( SELECT MAX(CmDate) FROM pocommrate WHERE pocommrate.ac_code = mclient.ac_code ";
                        sqrystring += " 		and pocommrate.bselcode = 'ALLSERIES' And pocommrate.CmDate <= getdate() ";
                        sqrystring += " 		)  cmDate, cmineermasterid   ";
                        sqrystring += " 		from dbo.POCOMMRATE where pocommrate.ac_code = v.ac_code ";
                        sqrystring += " 		and pocommrate.bselcode = 'ALLSERIES' " + tcMainstring + " ";
                        sqrystring += " 		) r   ";
                        sqrystring += " 		where acPanNumberPo <> '' ";
                        sqrystring += " 		order by cmDate desc, cmineermasterid desc, cRoundBrokPanPriority, acPanNumberPo ";
                        // OFFSET 0 ROWS FETCH NEXT 1 ROWS ONLY keeps only the first row of the
                        // ORDER BY, so the scalar subquery never returns more than one value.
                        sqrystring += " 		offset 0 rows  ";
                        sqrystring += " 	fetch next 1 rows only 	 ";
                        sqrystring += "  ) ,'') = '' then acPan else  ";
                        sqrystring += "  ( 	 ";
                        sqrystring += " 		select top 1 acPanNumberPo  ";
                        sqrystring += " 		from dbo.POCOMMRATE where pocommrate.ac_code = v.ac_code and pocommrate.bselcode = 'ALLSERIES' ";
                        sqrystring += " 		" + tcMainstring + " ";
                        sqrystring += " 		order by cmdate desc ";
                        sqrystring += " 	)  ";
                        sqrystring += "  end as PAN ";
                        // Latest cRoundBrok from the client's ALLSERIES rates; when that is
                        // missing or NULL, falls back to the highest rounding_scheme stored for
                        // the client's PAN in PoPan, and to 'Round up' when PoPan has none.
                        sqrystring += "	      ,rounding_scheme =   ";
                        sqrystring += "  isnull( ";
                        sqrystring += "  ( 	 ";
                        sqrystring += " 		select top 1 cRoundBrok  ";
                        sqrystring += " 		from dbo.POCOMMRATE where pocommrate.ac_code = v.ac_code and pocommrate.bselcode = 'ALLSERIES' " + tcMainstring + " ";
                        sqrystring += " 		order by cmdate desc ";
                        sqrystring += " 	) ";
                        sqrystring += " 	, ";
                        sqrystring += " 		( select isnull(max(rounding_scheme),'Round up') AS rounding_scheme from PoPan where PAN = v.pan_no ) ";
                        sqrystring += " 	) ";
                        sqrystring += "  , ";
                        sqrystring += "  acGSTNo ";
                        sqrystring += "  , ";
                        sqrystring += "  WhetherGSTApplicable ";
                        sqrystring += "  , ";
                        sqrystring += "  StateType  ";
                        sqrystring += "  , ";
                        sqrystring += "  acStateCode ";
                        // NState is the state code passed through dbo.ft_GetState; the constant
                        // 'N' marks rows from this branch, while the all-clients branch emits 'Y'.
                        sqrystring += "  , dbo.ft_GetState(acStateCode) NState, 'N' ";
                        sqrystring += " from ";
                        sqrystring += " v_ClientDetails as v ";
                        sqrystring += " where ";
                        sqrystring += " WhetherGSTApplicable = 'Y'  ";
                        // Limits rows to the logged-in user's firm; this is the only firm filter
                        // in this branch.
                        sqrystring += "  And acFirmNumber = '" + SqlText(CurrUserObj.FirmNumber) + "'";
                    }
                    else
                    {
                        // Same range parsing as the GST branch, with the same need for the |*|
                        // separator.
                        if (tcMainstring.Trim() != string.Empty)
                        {
                            string[] strDate = tcMainstring.Split(new string[] { "|*|" }, StringSplitOptions.None);
                            if (strDate[0].Trim() != string.Empty && strDate[1].Trim() != string.Empty)
                            {
                                tcMainstring = " and cmdate >= '" + SqlText(strDate[0]) + "' and cmdate <= '" + SqlText(strDate[1]) + "' ";
                            }
                            else
                            {
                                tcMainstring = string.Empty;
                            }
                        }


                        // All clients of the firm with no GST filter: ac_code is returned
                        // unchanged, the PAN column is named pan_no, and GST and state columns
                        // come from GSTNo, ST and stcode.
                        sqrystring = " select ";
                        sqrystring += " 	acTags ";
                        sqrystring += " ,ac_code ";
                        sqrystring += " ,CAST(SettmFor as CHAR(10)) as segment   ";
                        sqrystring += " 	,case when isnull( ";
                        sqrystring += "  ( 	 ";
                        sqrystring += " 		select acPanNumberPo  ";
                        sqrystring += " 		from   ";
                        sqrystring += " 		( select cRoundBrokPanPriority, ";
                        sqrystring += " 		( SELECT MAX(CmDate) FROM pocommrate WHERE pocommrate.ac_code = mclient.ac_code ";
                        sqrystring += " 		and pocommrate.bselcode = 'ALLSERIES' And pocommrate.CmDate <= getdate() ";
                        sqrystring += " 		)  cmDate, cmineermasterid  ";
                        sqrystring += " 		from dbo.POCOMMRATE where pocommrate.ac_code = v.ac_code ";
                        sqrystring += " 		and pocommrate.bselcode = 'ALLSERIES' " + tcMainstring + "  ";
                        sqrystring += " 		) r   ";
                        sqrystring += " 		where acPanNumberPo <> '' ";
                        sqrystring += " 		order by cmDate desc, cmineermasterid desc, cRoundBrokPanPriority, acPanNumberPo ";
                        sqrystring += " 		offset 0 rows  ";
                        sqrystring += " 	fetch next 1 rows only 	 ";
                        sqrystring += "  ) ,'') = '' then acPan else  ";
                        sqrystring += "  ( 	 ";
                        sqrystring += " 		select top 1 acPanNumberPo  ";
                        sqrystring += " 		from dbo.POCOMMRATE where pocommrate.ac_code = v.ac_code and pocommrate.bselcode = 'ALLSERIES' ";
                        sqrystring += " 		" + tcMainstring + " ";
                        sqrystring += " 		order by cmdate desc ";
                        sqrystring += " 	)  ";
                        // The alias pan_no is only an output name; the PoPan lookup below reads
                        // the view's own v.pan_no column, not this computed value.
                        sqrystring += "  end as pan_no ";
                        sqrystring += "	      ,rounding_scheme =   ";
                        sqrystring += "  isnull( ";
                        sqrystring += "  ( 	 ";
                        sqrystring += " 		select top 1 cRoundBrok  ";
                        sqrystring += " 		from dbo.POCOMMRATE where pocommrate.ac_code = v.ac_code and pocommrate.bselcode = 'ALLSERIES'  ";
                        sqrystring += " 		" + tcMainstring + " ";
                        sqrystring += " 		order by cmdate desc ";
                        sqrystring += " 	) ";
                        sqrystring += " 	, ";
                        sqrystring += " 		( select isnull(max(rounding_scheme),'Round up') AS rounding_scheme from PoPan where PAN = v.pan_no ) ";
                        sqrystring += " 	) ";
                        sqrystring += "      , ";
                        sqrystring += "  GSTNo ";
                        sqrystring += "  , ";
                        sqrystring += "  WhetherGSTApplicable ";
                        sqrystring += "  , ";
                        sqrystring += "  ST ";
                        sqrystring += "  , ";
                        sqrystring += "  stcode ";
                        // The constant 'Y' distinguishes rows of this branch from the GST-only
                        // branch's 'N'.
                        sqrystring += "  , dbo.ft_GetState(stcode) NState, 'Y' ";
                        sqrystring += " from ";
                        sqrystring += " v_ClientDetails as V ";
                        sqrystring += " where acFirmNumber = '" + SqlText(CurrUserObj.FirmNumber) + "' ";
                    }
                }
                // Only the built SQL is executed. The GALVETRO option has already filled tbl.
                if (tcOptionType != "SERIESTP3GALVETRO") tbl = objDBConn.Ld_Datatable(sqrystring);
                // objDBConn reports failures through gcErrormessage rather than by throwing. The
                // message is copied out to the caller before being checked.
                p_Error = objDBConn.gcErrormessage;
                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);
                // Reached only when ErrorHelper.HasError finds no error; for the GALVETRO option
                // this is whatever MasterClientInterest returned, with no query run here.
                return tbl;
            }
            finally
            {
                // Runs on every path, including the exception thrown above, so the connection held
                // by objDBConn is always released.
                DBConnection.Kill(objDBConn);
            }
        }
    }
}
