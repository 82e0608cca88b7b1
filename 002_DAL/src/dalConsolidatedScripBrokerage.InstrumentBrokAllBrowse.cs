/*
 * Builds twelve instrument summary tables for the current firm and returns them together in one
 * DataSet. GetInstrumentBrokAllBrowse turns a '~'-separated date range and an order-type word into
 * SQL filter fragments. It then runs a series of grouped queries over TDMNSSL and tddlvslip,
 * joined to scrip1 and client1, each through the shared objldclasslibrary instance. After each
 * query it reads the library's error text and throws if one is set, so a failure stops the series
 * and no DataSet is returned. The first six tables cover futures and options and the last six
 * cover options only; within each group the tables differ by sum style, Origin filter and BdpId
 * filter.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public partial class dalConsolidatedScripBrokerage
    {
        /// <summary>
        /// tcMainstring carries the date bounds as 'from~to' and tcSubString carries the order-type
        /// word. Both must be non-null, because Trim is called on them directly. p_Error receives
        /// the library's message after every query, and a message that ErrorHelper.HasError flags
        /// is rethrown as an exception.
        /// </summary>
        public DataSet GetInstrumentBrokAllBrowse(int tnAngleSelection, string tcMainstring, string tcSubString, ref string p_Error)
        {
            // Every successful query adds exactly one table here, in a fixed order, so callers can
            // rely on positions 0 to 11 (tmptable to tmptable11) when the call returns.
            DataSet ds1 = new DataSet();
            // Holds each query's result in turn and is reassigned for every table; the DataSet
            // keeps its own copy or clone of each result.
            DataTable dt;
            // Rebuilt for every table, because each block starts with a plain assignment that
            // discards the previous query text.
            string lsqlQuery = string.Empty;
            // Starts empty and is filled only when tcMainstring is not blank. Later blocks read
            // indexes 0 and 1 only while tcMainstring still holds a clause, and the first step
            // builds a clause only after checking that both bounds exist.
            string[] lcBhavDate = new string[] { };
            try
            {
                #region Normal ScripInstruReport

                // With 'X~Y' the split gives two non-blank bounds, and the fragment filters
                // TranDate between 'X' and 'Y'. With 'X' alone or with 'X~' a bound is missing, so
                // tcMainstring becomes empty and no date filter applies to any of the twelve
                // tables.
                if (tcMainstring.Trim() != string.Empty)
                {
                    // Quotes are doubled before the split, so each bound stays inside its SQL
                    // literal, and later blocks reuse lcBhavDate without escaping it again. For
                    // example, O'X becomes O''X.
                    lcBhavDate = tcMainstring.Replace("'", "''").Split('~');
                    // Only the first two parts are checked and used, so 'X~Y~Z' still filters
                    // between 'X' and 'Y'.
                    if (lcBhavDate.Length > 1 && lcBhavDate[0].Trim() != string.Empty && lcBhavDate[1].Trim() != string.Empty)
                    {
                        // Convert style 112 renders the date as eight-digit yyyymmdd text, so
                        // BETWEEN compares strings, and the bounds must use the same form to sort
                        // correctly.
                        tcMainstring = " And Convert(VarChar(10),TranDate,112) Between '" + lcBhavDate[0] + "' And '" + lcBhavDate[1] + "' and ";
                    }
                    else tcMainstring = string.Empty;

                }
                // Only the exact words Delivery and Speculative, after trimming, map to an
                // OrderType clause. Any other value, including blank, clears tcSubString, so from
                // here on it holds either a clause or an empty string.
                if (tcSubString.Trim() == "Delivery") tcSubString = " and OrderType='Deli' ";
                else if (tcSubString.Trim() == "Speculative") tcSubString = " and OrderType='Spec' ";
                else tcSubString = string.Empty;

                // Joins trade rows to scrip1 on scrip_cd and series and to client1 on party_code.
                // It keeps futures and options types, non-zero market rates and rows whose trimmed
                // trmembercode equals the firm number. Name and Remarks are empty strings cast to
                // fixed widths, giving callers blank columns of 15 and 30 characters.
                lsqlQuery = "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, " + "  Remarks=convert(varchar(30),''), value=Sum(sauda_date),sttax from TDMNSSL a,scrip1 b,client1 c" + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code " + " and instrutype in('FUTIDX','FUTSTK','OPTIDX','OPTSTK') " + " and marketrate<>0 and trim(trmembercode)='" + CurrUserObj.FirmNumber + "' ";

                // Union All keeps duplicate rows from both sources, so matching rows in TDMNSSL
                // and tddlvslip are both counted rather than merged into one.
                lsqlQuery += " Union All ";

                lsqlQuery += "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, " + "  Remarks=convert(varchar(30),''), value=Sum(sauda_date),sttax from " + "tddlvslip a,scrip1 b,client1 c" + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code " + " and instrutype in('FUTIDX','FUTSTK','OPTIDX','OPTSTK') " + " and marketrate<>0 and trim(trmembercode)='" + CurrUserObj.FirmNumber + "'";

                // Appended straight after the tddlvslip select's conditions, so the Entryty filter
                // narrows only that branch of the union.
                lsqlQuery += " and Entryty<>'RS' ";

                // Grouping also on a.scrip_cd, which is not selected, keeps two scrips with the
                // same instrument name, branch, price and tax as separate rows.
                lsqlQuery = lsqlQuery + " group by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                // The order by repeats the group by columns, so rows come sorted by instrument
                // type, then name, scrip, branch, price and tax.
                lsqlQuery = lsqlQuery + " order by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " " + tcMainstring + " ";
                lsqlQuery = lsqlQuery + " " + tcSubString + " ";

                // Ld_Datatable leaves its error text in gcErrormessage. The next lines copy that
                // text to p_Error and throw when it is set, so a failed query stops the remaining
                // tables from being built.
                dt = objldclasslibrary.Ld_Datatable(lsqlQuery);
                p_Error = objldclasslibrary.gcErrormessage;

                /// ‘Check For Error And Throw

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                //'If no records from data table then morph or clone it.

                dt.TableName = "tmptable";

                // TableName is set before this check, so both Copy and Clone carry it. A query
                // with no rows still adds a table with the same columns, so positions in the
                // DataSet never shift.
                if (dt != null && dt.Rows.Count > 0)
                    ds1.Tables.Add(dt.Copy());
                else
                    ds1.Tables.Add(dt.Clone());


                // tcMainstring is non-empty here only if the first step built a clause, which
                // guarantees that lcBhavDate has both bounds. The filter now uses PayinDate
                // instead of TranDate, and the assignment replaces the previous fragment rather
                // than adding to it.
                if (tcMainstring.Trim() != string.Empty)
                    tcMainstring = " And Convert(VarChar(10),PayinDate,112) Between '" + lcBhavDate[0] + "' And '" + lcBhavDate[1] + "' and ";
                if (tcSubString.Trim() != string.Empty)
                {
                    // By now tcSubString already holds the clause or is empty, so neither word can
                    // match, and the value from the first step carries over to this query
                    // unchanged.
                    if (tcSubString.Trim() != string.Empty)
                    {
                        if (tcSubString.Trim() == "Delivery")
                        {
                            tcSubString = " and OrderType='Deli' ";
                        }
                        else if (tcSubString.Trim() == "Speculative")
                        {
                            tcSubString = " and OrderType='Spec' ";
                        }
                    }
                }

                // Second table (tmptable1) uses the same joins as the first, but keeps only rows
                // with Origin 'Active' and sums each sauda_date as its absolute value converted to
                // decimal(12, bse_margin). Negative amounts therefore add to the total: values 5
                // and -3 give 8 here but 2 in the first table.
                lsqlQuery = "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(convert(decimal(12,bse_margin),abs(sauda_date))),sttax from TDMNSSL a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                // The Origin 'Active' filter appears again in the tddlvslip branch, so both sides
                // of the union are narrowed the same way.
                lsqlQuery = lsqlQuery + " and instrutype in('FUTIDX','FUTSTK','OPTIDX','OPTSTK') And Origin = 'Active' ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and trim(trmembercode)='" + CurrUserObj.FirmNumber + "' ";

                lsqlQuery += " Union All ";

                lsqlQuery = lsqlQuery + "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(convert(decimal(12,bse_margin),abs(sauda_date))),sttax from ";
                lsqlQuery = lsqlQuery + " tddlvslip a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('FUTIDX','FUTSTK','OPTIDX','OPTSTK') And Origin = 'Active' ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and trim(trmembercode)='" + CurrUserObj.FirmNumber + "'";

                lsqlQuery = lsqlQuery + " and Entryty<>'RS' ";


                lsqlQuery = lsqlQuery + " group by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " order by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " " + tcMainstring + " ";
                lsqlQuery = lsqlQuery + " " + tcSubString + " ";

                // From here on, DBConnection.Initconnection is called before each query on the
                // same objldclasslibrary instance, and DBConnection.Kill in finally releases it
                // however the method exits.
                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                dt = objldclasslibrary.Ld_Datatable(lsqlQuery);
                p_Error = objldclasslibrary.gcErrormessage;

                /// ‘Check For Error And Throw

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                //'If no records from data table then morph or clone it.

                dt.TableName = "tmptable1";

                if (dt != null && dt.Rows.Count > 0)
                    ds1.Tables.Add(dt.Copy());
                else
                    ds1.Tables.Add(dt.Clone());


                #endregion

                #region Timely Delivery And Unpaid ScripInstruReport

                // The timely delivery group starts here, again filtering on PayinDate. The
                // order-type fragment is reused as it stands.
                if (tcMainstring.Trim() != string.Empty)
                    tcMainstring = " And Convert(VarChar(10),PayinDate,112) Between '" + lcBhavDate[0] + "' And '" + lcBhavDate[1] + "' and ";

                // Third table (tmptable2) reads TDMNSSL alone, with no Union All, so tddlvslip
                // rows never appear in it. Its absolute decimal sum and Origin 'Active' filter
                // match tmptable1.
                lsqlQuery = "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(convert(decimal(12,bse_margin),abs(sauda_date))),sttax from TDMNSSL a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('FUTIDX','FUTSTK','OPTIDX','OPTSTK') And Origin = 'Active' ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and trim(trmembercode)='" + CurrUserObj.FirmNumber + "' ";

                // With no union in this query, the Entryty filter applies to the TDMNSSL rows
                // rather than to tddlvslip.
                lsqlQuery = lsqlQuery + " and Entryty<>'RS' ";


                lsqlQuery = lsqlQuery + " group by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " order by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " " + tcMainstring + " ";
                lsqlQuery = lsqlQuery + " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                dt = objldclasslibrary.Ld_Datatable(lsqlQuery);
                p_Error = objldclasslibrary.gcErrormessage;

                /// ‘Check For Error And Throw

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                //'If no records from data table then morph or clone it.

                dt.TableName = "tmptable2";

                if (dt != null && dt.Rows.Count > 0)
                    ds1.Tables.Add(dt.Copy());
                else
                    ds1.Tables.Add(dt.Clone());



                if (tcMainstring.Trim() != string.Empty)
                    tcMainstring = " And Convert(VarChar(10),PayinDate,112) Between '" + lcBhavDate[0] + "' And '" + lcBhavDate[1] + "' and ";
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "Delivery")
                    {
                        tcSubString = " and OrderType='Deli' ";
                    }
                    else if (tcSubString.Trim() == "Speculative")
                    {
                        tcSubString = " and OrderType='Spec' ";
                    }
                }
                // Fourth table (tmptable3) uses the plain Sum over both sources, like the first
                // table, narrowed to rows whose trimmed BdpId is 'PM'.
                lsqlQuery = "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(sauda_date),sttax from TDMNSSL a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('FUTIDX','FUTSTK','OPTIDX','OPTSTK') ";
                // Trimming BdpId lets padded values such as 'PM ' still match the literal.
                lsqlQuery = lsqlQuery + " and marketrate<>0 and  Trim(BdpId)='PM' and trim(trmembercode)='" + CurrUserObj.FirmNumber + "' ";

                lsqlQuery = lsqlQuery + " Union All ";

                lsqlQuery = lsqlQuery + "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(sauda_date),sttax from ";
                lsqlQuery = lsqlQuery + " tddlvslip a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('FUTIDX','FUTSTK','OPTIDX','OPTSTK') ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and Trim(BdpId)='PM' and trim(trmembercode)='" + CurrUserObj.FirmNumber + "'";

                lsqlQuery = lsqlQuery + " and Entryty<>'RS' ";


                lsqlQuery = lsqlQuery + " group by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " order by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " " + tcMainstring + " ";
                lsqlQuery = lsqlQuery + " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");

                dt = objldclasslibrary.Ld_Datatable(lsqlQuery);
                p_Error = objldclasslibrary.gcErrormessage;

                /// ‘Check For Error And Throw

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                //'If no records from data table then morph or clone it.

                dt.TableName = "tmptable3";

                if (dt != null && dt.Rows.Count > 0)
                    ds1.Tables.Add(dt.Copy());
                else
                    ds1.Tables.Add(dt.Clone());


                #endregion

                #region Timely Deli And Unpaid BCSScripInstruReport

                // The same PayinDate fragment is rebuilt from lcBhavDate, so every table in this
                // group shares one date range.
                if (tcMainstring.Trim() != string.Empty)
                    tcMainstring = " And Convert(VarChar(10),PayinDate,112) Between '" + lcBhavDate[0] + "' And '" + lcBhavDate[1] + "' and ";

                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "Delivery")
                    {
                        tcSubString = " and OrderType='Deli' ";
                    }
                    else if (tcSubString.Trim() == "Speculative")
                    {
                        tcSubString = " and OrderType='Spec' ";
                    }
                }

                // Fifth table (tmptable4) pairs with tmptable3: the same BdpId 'PM', but with the
                // absolute decimal sum and Origin 'Active', over both sources.
                lsqlQuery = "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(convert(decimal(12,bse_margin),abs(sauda_date))),sttax from TDMNSSL a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('FUTIDX','FUTSTK','OPTIDX','OPTSTK') And Origin = 'Active' ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and  Trim(BdpId)='PM' and trim(trmembercode)='" + CurrUserObj.FirmNumber + "' ";

                lsqlQuery = lsqlQuery + " Union All ";

                lsqlQuery = lsqlQuery + "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(convert(decimal(12,bse_margin),abs(sauda_date))),sttax from ";
                lsqlQuery = lsqlQuery + " tddlvslip a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('FUTIDX','FUTSTK','OPTIDX','OPTSTK') And Origin = 'Active' ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and Trim(BdpId)='PM' and trim(trmembercode)='" + CurrUserObj.FirmNumber + "'";

                lsqlQuery = lsqlQuery + " and Entryty<>'RS' ";


                lsqlQuery = lsqlQuery + " group by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " order by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " " + tcMainstring + " ";
                lsqlQuery = lsqlQuery + " " + tcSubString + " ";


                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");

                dt = objldclasslibrary.Ld_Datatable(lsqlQuery);
                p_Error = objldclasslibrary.gcErrormessage;

                /// ‘Check For Error And Throw

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                //'If no records from data table then morph or clone it.

                dt.TableName = "tmptable4";

                // An empty result still yields a column-only tmptable4, so the pairing with
                // tmptable3 keeps its position.
                if (dt != null && dt.Rows.Count > 0)
                    ds1.Tables.Add(dt.Copy());
                else
                    ds1.Tables.Add(dt.Clone());


                if (tcMainstring.Trim() != string.Empty)
                    tcMainstring = " And Convert(VarChar(10),PayinDate,112) Between '" + lcBhavDate[0] + "' And '" + lcBhavDate[1] + "' and ";

                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "Delivery")
                    {
                        tcSubString = " and OrderType='Deli' ";
                    }
                    else if (tcSubString.Trim() == "Speculative")
                    {
                        tcSubString = " and OrderType='Spec' ";
                    }
                }
                // Sixth table (tmptable5) uses the plain Sum over both sources for BdpId 'CM' and
                // closes the futures and options group.
                lsqlQuery = "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(sauda_date),sttax from TDMNSSL a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('FUTIDX','FUTSTK','OPTIDX','OPTSTK') ";
                // The CM filter is repeated in the tddlvslip branch, so both sources of the union
                // use the same BdpId.
                lsqlQuery = lsqlQuery + " and marketrate<>0 and  Trim(BdpId)='CM' and trim(trmembercode)='" + CurrUserObj.FirmNumber + "' ";

                lsqlQuery = lsqlQuery + " Union All ";

                lsqlQuery = lsqlQuery + "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(sauda_date),sttax from ";
                lsqlQuery = lsqlQuery + " tddlvslip a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('FUTIDX','FUTSTK','OPTIDX','OPTSTK') ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and Trim(BdpId)='CM' and trim(trmembercode)='" + CurrUserObj.FirmNumber + "'";

                lsqlQuery = lsqlQuery + " and Entryty<>'RS' ";


                lsqlQuery = lsqlQuery + " group by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " order by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " " + tcMainstring + " ";
                lsqlQuery = lsqlQuery + " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                dt = objldclasslibrary.Ld_Datatable(lsqlQuery);
                p_Error = objldclasslibrary.gcErrormessage;

                /// ‘Check For Error And Throw

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                //'If no records from data table then morph or clone it.

                dt.TableName = "tmptable5";

                if (dt != null && dt.Rows.Count > 0)
                    ds1.Tables.Add(dt.Copy());
                else
                    ds1.Tables.Add(dt.Clone());


                #endregion
                #region Exercised ScripInstruReport

                // The exercised group filters on TranDate again, as the first table does. The
                // inner check always passes when tcMainstring is non-empty, because the first step
                // built a clause only for two non-blank bounds.
                if (tcMainstring.Trim() != string.Empty)
                {
                    if (lcBhavDate[0].Trim() != string.Empty && lcBhavDate[1].Trim() != string.Empty)
                    {
                        tcMainstring = " And Convert(VarChar(10),TranDate,112) Between '" + lcBhavDate[0] + "' And '" + lcBhavDate[1] + "' and ";
                    }
                }

                // Seventh table (tmptable6). From here each query keeps only OPTIDX and OPTSTK,
                // dropping the futures types, and this one uses the plain Sum with no Origin or
                // BdpId filter.
                lsqlQuery = "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(sauda_date),sttax from TDMNSSL a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('OPTIDX','OPTSTK') ";
                lsqlQuery = lsqlQuery + " and marketrate<>0  and trim(trmembercode)='" + CurrUserObj.FirmNumber + "' ";

                lsqlQuery = lsqlQuery + " Union All ";

                lsqlQuery = lsqlQuery + "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(sauda_date),sttax from ";
                lsqlQuery = lsqlQuery + " tddlvslip a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('OPTIDX','OPTSTK') ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and trim(trmembercode)='" + CurrUserObj.FirmNumber + "'";

                lsqlQuery = lsqlQuery + " and Entryty<>'RS' ";


                lsqlQuery = lsqlQuery + " group by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " order by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " " + tcMainstring + " ";
                lsqlQuery = lsqlQuery + " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                dt = objldclasslibrary.Ld_Datatable(lsqlQuery);
                p_Error = objldclasslibrary.gcErrormessage;

                /// ‘Check For Error And Throw

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                //'If no records from data table then morph or clone it.

                dt.TableName = "tmptable6";

                if (dt != null && dt.Rows.Count > 0)
                    ds1.Tables.Add(dt.Copy());
                else
                    ds1.Tables.Add(dt.Clone());


                // The date filter switches back to PayinDate for the remaining option tables.
                if (tcMainstring.Trim() != string.Empty)
                    tcMainstring = " And Convert(VarChar(10),PayinDate,112) Between '" + lcBhavDate[0] + "' And '" + lcBhavDate[1] + "' and ";
                if (tcSubString.Trim() != string.Empty)
                {
                    // As in the earlier blocks, tcSubString already holds the clause or is empty,
                    // so this nested check leaves it unchanged.
                    if (tcSubString.Trim() != string.Empty)
                    {
                        if (tcSubString.Trim() == "Delivery")
                        {
                            tcSubString = " and OrderType='Deli' ";
                        }
                        else if (tcSubString.Trim() == "Speculative")
                        {
                            tcSubString = " and OrderType='Spec' ";
                        }
                    }
                }

                // Eighth table (tmptable7) uses the absolute decimal sum with Origin 'Active' over
                // both sources, the option-only counterpart of tmptable1.
                lsqlQuery = "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(convert(decimal(12,bse_margin),abs(sauda_date))),sttax  from TDMNSSL a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('OPTIDX','OPTSTK') And Origin = 'Active' ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and  trim(trmembercode)='" + CurrUserObj.FirmNumber + "'  ";

                lsqlQuery = lsqlQuery + " Union All ";

                lsqlQuery = lsqlQuery + "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(convert(decimal(12,bse_margin),abs(sauda_date))),sttax  from ";
                lsqlQuery = lsqlQuery + " tddlvslip a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('OPTIDX','OPTSTK') And Origin = 'Active' ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and trim(trmembercode)='" + CurrUserObj.FirmNumber + "'";

                lsqlQuery = lsqlQuery + " and Entryty<>'RS' ";


                lsqlQuery = lsqlQuery + " group by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " order by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " " + tcMainstring + " ";
                lsqlQuery = lsqlQuery + " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                dt = objldclasslibrary.Ld_Datatable(lsqlQuery);
                p_Error = objldclasslibrary.gcErrormessage;

                /// ‘Check For Error And Throw

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                //'If no records from data table then morph or clone it.

                dt.TableName = "tmptable7";

                if (dt != null && dt.Rows.Count > 0)
                    ds1.Tables.Add(dt.Copy());
                else
                    ds1.Tables.Add(dt.Clone());


                // This block has no order-type step and reuses tcSubString exactly as it stands.
                if (tcMainstring.Trim() != string.Empty)
                    tcMainstring = " And Convert(VarChar(10),PayinDate,112) Between '" + lcBhavDate[0] + "' And '" + lcBhavDate[1] + "' and ";

                // Ninth table (tmptable8) uses the plain Sum for options with BdpId 'PM'.
                lsqlQuery = "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(sauda_date),sttax from TDMNSSL a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('OPTIDX','OPTSTK') ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and  Trim(BdpId)='PM'  and trim(trmembercode)='" + CurrUserObj.FirmNumber + "'";

                lsqlQuery = lsqlQuery + " Union All ";

                lsqlQuery = lsqlQuery + "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(sauda_date),sttax from ";
                lsqlQuery = lsqlQuery + " tddlvslip a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('OPTIDX','OPTSTK') ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and Trim(BdpId)='PM' and trim(trmembercode)='" + CurrUserObj.FirmNumber + "'";

                lsqlQuery = lsqlQuery + " and Entryty<>'RS' ";


                lsqlQuery = lsqlQuery + " group by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " order by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " " + tcMainstring + " ";
                lsqlQuery = lsqlQuery + " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                dt = objldclasslibrary.Ld_Datatable(lsqlQuery);
                p_Error = objldclasslibrary.gcErrormessage;

                /// ‘Check For Error And Throw

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                //'If no records from data table then morph or clone it.

                dt.TableName = "tmptable8";

                if (dt != null && dt.Rows.Count > 0)
                    ds1.Tables.Add(dt.Copy());
                else
                    ds1.Tables.Add(dt.Clone());


                if (tcMainstring.Trim() != string.Empty)
                    tcMainstring = " And Convert(VarChar(10),PayinDate,112) Between '" + lcBhavDate[0] + "' And '" + lcBhavDate[1] + "' and ";


                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "Delivery")
                    {
                        tcSubString = " and OrderType='Deli' ";
                    }
                    else if (tcSubString.Trim() == "Speculative")
                    {
                        tcSubString = " and OrderType='Spec' ";
                    }
                }

                // Tenth table (tmptable9) uses the absolute decimal sum with Origin 'Active' and
                // BdpId 'PM' over both sources.
                lsqlQuery = "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(convert(decimal(12,bse_margin),abs(sauda_date))),sttax from TDMNSSL a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('OPTIDX','OPTSTK') And Origin = 'Active' ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and  Trim(BdpId)='PM' and trim(trmembercode)='" + CurrUserObj.FirmNumber + "' ";

                lsqlQuery = lsqlQuery + " Union All ";

                lsqlQuery = lsqlQuery + "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(convert(decimal(12,bse_margin),abs(sauda_date))),sttax from ";
                lsqlQuery = lsqlQuery + " tddlvslip a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('OPTIDX','OPTSTK') And Origin = 'Active' ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and Trim(BdpId)='PM' and trim(trmembercode)='" + CurrUserObj.FirmNumber + "'";

                lsqlQuery = lsqlQuery + " and Entryty<>'RS' ";


                lsqlQuery = lsqlQuery + " group by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " order by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " " + tcMainstring + " ";
                lsqlQuery = lsqlQuery + " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");

                dt = objldclasslibrary.Ld_Datatable(lsqlQuery);
                p_Error = objldclasslibrary.gcErrormessage;

                /// ‘Check For Error And Throw

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                //'If no records from data table then morph or clone it.

                dt.TableName = "tmptable9";

                if (dt != null && dt.Rows.Count > 0)
                    ds1.Tables.Add(dt.Copy());
                else
                    ds1.Tables.Add(dt.Clone());


                if (tcMainstring.Trim() != string.Empty)
                    tcMainstring = " And Convert(VarChar(10),PayinDate,112) Between '" + lcBhavDate[0] + "' And '" + lcBhavDate[1] + "' and ";


                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "Delivery")
                    {
                        tcSubString = " and OrderType='Deli' ";
                    }
                    else if (tcSubString.Trim() == "Speculative")
                    {
                        tcSubString = " and OrderType='Spec' ";
                    }
                }

                // Eleventh table (tmptable10) uses the plain Sum for options with BdpId 'CM'.
                lsqlQuery = "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(sauda_date),sttax from TDMNSSL a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('OPTIDX','OPTSTK') ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and  Trim(BdpId)='CM'  and trim(trmembercode)='" + CurrUserObj.FirmNumber + "'";

                lsqlQuery = lsqlQuery + " Union All ";

                lsqlQuery = lsqlQuery + "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(sauda_date),sttax from ";
                lsqlQuery = lsqlQuery + " tddlvslip a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('OPTIDX','OPTSTK') ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and Trim(BdpId)='CM' and trim(trmembercode)='" + CurrUserObj.FirmNumber + "'";

                lsqlQuery = lsqlQuery + " and Entryty<>'RS' ";


                lsqlQuery = lsqlQuery + " group by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " order by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " " + tcMainstring + " ";
                lsqlQuery = lsqlQuery + " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
                dt = objldclasslibrary.Ld_Datatable(lsqlQuery);
                p_Error = objldclasslibrary.gcErrormessage;

                /// ‘Check For Error And Throw

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                //'If no records from data table then morph or clone it.

                dt.TableName = "tmptable10";

                if (dt != null && dt.Rows.Count > 0)
                    ds1.Tables.Add(dt.Copy());
                else
                    ds1.Tables.Add(dt.Clone());


                if (tcMainstring.Trim() != string.Empty)
                    tcMainstring = " And Convert(VarChar(10),PayinDate,112) Between '" + lcBhavDate[0] + "' And '" + lcBhavDate[1] + "' and ";

                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "Delivery")
                    {
                        tcSubString = " and OrderType='Deli' ";
                    }
                    else if (tcSubString.Trim() == "Speculative")
                    {
                        tcSubString = " and OrderType='Spec' ";
                    }
                }

                // Twelfth table (tmptable11) uses the absolute decimal sum with Origin 'Active'
                // and BdpId 'CM'. It is the last table added.
                lsqlQuery = "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(convert(decimal(12,bse_margin),abs(sauda_date))),sttax from TDMNSSL a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('OPTIDX','OPTSTK') And Origin = 'Active' ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and  Trim(BdpId)='CM' and trim(trmembercode)='" + CurrUserObj.FirmNumber + "' ";

                lsqlQuery = lsqlQuery + " Union All ";

                lsqlQuery = lsqlQuery + "select Instrutype, InstruName, Name=convert(varchar(15),''),branchcd,Clsprice, ";
                lsqlQuery = lsqlQuery + "  Remarks=convert(varchar(30),''), value=Sum(convert(decimal(12,bse_margin),abs(sauda_date))),sttax from ";
                lsqlQuery = lsqlQuery + " tddlvslip a,scrip1 b,client1 c";
                lsqlQuery = lsqlQuery + " where a.scrip_cd=b.scrip_cd and a.series=b.series and a.party_code=c.party_code ";
                lsqlQuery = lsqlQuery + " and instrutype in('OPTIDX','OPTSTK') And Origin = 'Active' ";
                lsqlQuery = lsqlQuery + " and marketrate<>0 and Trim(BdpId)='CM' and trim(trmembercode)='" + CurrUserObj.FirmNumber + "'";

                lsqlQuery = lsqlQuery + " and Entryty<>'RS' ";


                lsqlQuery = lsqlQuery + " group by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " order by Instrutype, InstruName,a.scrip_cd,branchcd,Clsprice,sttax";
                lsqlQuery = lsqlQuery + " " + tcMainstring + " ";
                lsqlQuery = lsqlQuery + " " + tcSubString + " ";


                DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");

                dt = objldclasslibrary.Ld_Datatable(lsqlQuery);
                p_Error = objldclasslibrary.gcErrormessage;

                /// ‘Check For Error And Throw

                if (ErrorHelper.HasError(p_Error)) throw new Exception(p_Error);

                //'If no records from data table then morph or clone it.

                dt.TableName = "tmptable11";

                // Whether the last query returns rows or none, this step brings the DataSet to
                // twelve tables.
                if (dt != null && dt.Rows.Count > 0)
                    ds1.Tables.Add(dt.Copy());
                else
                    ds1.Tables.Add(dt.Clone());

                #endregion

                // Reached only if none of the twelve error checks threw, so the returned DataSet
                // always holds all twelve tables in order.
                return ds1;
            }
            finally
            {
                // Runs on both the normal return and any exception, including those raised by the
                // error checks, so the shared objldclasslibrary connection is always released.
                DBConnection.Kill(objldclasslibrary);
            }

        }
    }
}
