/*
 * Builds ad-hoc T-SQL text for depository holding reports and client and zone lookups, runs it
 * through a new DAL.daTransactions, and maps the resulting DataTable rows into model objects. Each
 * public method creates its daTransactions object, returns null when IsDisposable is set, and
 * calls GetConn and then GetTransactionConnection before any SQL runs. The two report methods turn
 * optional filter arguments into "and ..." fragments and splice them into a large join over the
 * balance, client, scrip and branch tables. EscapeSql and SqlNumber are the shared helpers that
 * put caller-supplied values into that text as quoted literals or as validated numbers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Model;
using DAL;

namespace BLL
{
    public partial class bllBeneficiaryHolding : BllDisposable
    {
        /// <summary>
        /// Doubles every single quote so the value stays one T-SQL string literal once it is
        /// wrapped in quotes. For example, O'Neil becomes O''Neil. A null input comes back as null,
        /// and C# concatenation turns that into nothing, so the surrounding quotes produce ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Checks that a value is a plain decimal number before it is written into the SQL without
        /// quotes. The parse uses the invariant culture and allows only surrounding whitespace, a
        /// leading sign and a decimal point. Thousands separators, exponents and currency symbols
        /// are rejected. A null or non-numeric value throws ArgumentException, so the whole report
        /// fails before any query is sent.
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            if (!decimal.TryParse(value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
            {
                throw new ArgumentException("Value must be numeric: " + value);
            }
            // Returns the caller's own text, trimmed, rather than the parsed decimal, so the
            // number keeps its original formatting. For example, " -12.50 " is returned as
            // "-12.50".
            return value.Trim();
        }

        /// <summary>
        /// Builds and runs a holdings query, then returns only the rows whose beneficiary quantity
        /// is positive. If ExchangeCode is exactly "IFSC", it picks each holding's latest balance
        /// row within ToDate's year through a tuple IN subquery. Any other exchange code reads the
        /// balance rows at the table's latest date and groups them. Both paths share the
        /// condistring filters, the mapping into BeneficiaryholdingSC and the final quantity
        /// filter.
        /// </summary>
        public List<BeneficiaryholdingSC> GetBeneficiaryHoldings(DateTime FromDate, DateTime ToDate, string ExchangeCode, string UserID, string BankID, string SegmentCode, string SegmentCode1, string BranchCode, string SubBrokerCode, string DealerCode, string TeamLeaderCode, string IntroducerCode, string ClientCode, string ScripCode, string DPCode, string DPID, string GroupBy, string RelationShipCode, string BenDPCode, string BenDPID, string Regioncode, string Zonalcode, string ClusterHeadCode)
        {
            DAL.daTransactions objtransaction = new DAL.daTransactions();
            if (base.IsDisposable) return null;

            this.GetConn(1);

            this.GetTransactionConnection();
            List<BeneficiaryholdingSC> listBeneficiaryholding = new List<BeneficiaryholdingSC>();
            // Every fragment added below begins with "and", so it can follow existing predicates
            // directly. The non-IFSC path later turns the leading "and" into WHERE.
            string condistring = "";
            // A value of "0" or "all" in any casing means no filter for this argument. A null
            // argument fails at ToUpper with a NullReferenceException.
            if (BenDPCode != "0" && BenDPCode.ToUpper() != "ALL")
            {
                // Numeric columns are compared without quotes, so the value passes through
                // SqlNumber, which throws ArgumentException for text such as "ABC".
                condistring = " and Mbroking.dbo.CLIENTBENDPMST.BendpCode = " + SqlNumber(BenDPCode) + " ";
            }
            if (BenDPID != "0" && BenDPID.ToUpper() != "ALL")
            {
                condistring += " and Mbroking.dbo.CLIENTBENDPMST.BendpId = " + SqlNumber(BenDPID) + " ";
            }
            if (BranchCode != "0" && BranchCode.ToUpper() != "ALL")
            {
                // Text columns are quoted, and the value passes through EscapeSql.
                condistring += " and Mbroking.dbo.CLIENTMST.branch = '" + EscapeSql(BranchCode) + "' ";
            }
            if (Regioncode != "0" && Regioncode.ToLower() != "all")
            {
                // The guard already excludes "0", so the OR half is false here and the filter
                // reduces to equality on modbranch.REGIONCODE. This fragment ends with
                // Environment.NewLine instead of a space.
                condistring += "and (modbranch.REGIONCODE = '" + EscapeSql(Regioncode) + "' OR '" + EscapeSql(Regioncode) + "' = '0') " + Environment.NewLine;

            }

            // This if has no braces, so only the next statement depends on it.
            if (Zonalcode != "0" && Zonalcode.ToLower() != "all")

                condistring += "and (modbranch.ZONALCODE = '" + EscapeSql(Zonalcode) + "' OR '" + EscapeSql(Zonalcode) + "' = '0') " + Environment.NewLine;

            // From here on, only the exact string "All" skips a filter. "ALL" or "all" reaches
            // SqlNumber and throws ArgumentException, because the check is case-sensitive.
            if (TeamLeaderCode != "0" && TeamLeaderCode != "All")
            {
                condistring += " and Mbroking.dbo.CLIENTMST.teamleader1 = " + SqlNumber(TeamLeaderCode) + " ";
            }
            if (IntroducerCode != "0" && IntroducerCode != "All")
            {
                condistring += " and Mbroking.dbo.CLIENTMST.introducer = " + SqlNumber(IntroducerCode) + " ";
            }
            if (ClientCode != "0" && ClientCode != "All")
            {                
                // The client filter compares CLIENTDPMST.client1 as quoted text.
                condistring += " and CLIENTDPMST.client1 = '" + EscapeSql(ClientCode) + "' ";

            }
            // For scrip and segment codes, the empty string means no filter rather than "0", so a
            // value of "0" would filter on shortscrip = '0'.
            if (ScripCode != "" && ScripCode != "All")
            {
                condistring += " and Mbroking.dbo.vw_ScripFamily.shortscrip = '" + EscapeSql(ScripCode) + "'";
            }
            if (DealerCode != "0" && DealerCode != "All")
            {
                condistring += " and Mbroking.dbo.SUBCODEMST.code = " + SqlNumber(DealerCode) + " ";
            }
            if (RelationShipCode != "0" && RelationShipCode != "All")
            {
                condistring += " and ClientMst.relationship = " + SqlNumber(RelationShipCode) + " ";
            }
            if (SubBrokerCode != "0" && SubBrokerCode != "All")
            {
                condistring += " and Mbroking.dbo.SubCodeMst.subcode1 = " + SqlNumber(SubBrokerCode) + " ";
            }
            if (SegmentCode != "" && SegmentCode != "All")
            {
                condistring += " and Mbroking.dbo.SCRIPFAMILY.family = '" + EscapeSql(SegmentCode) + "' ";
            }
            if (SegmentCode1 != "" && SegmentCode1 != "All")
            {
                condistring += " and Mbroking.dbo.SCRIPSUBFAMILY.SUBFAMILY = '" + EscapeSql(SegmentCode1) + "' ";
            }
            // DP code and DP id are compared as quoted text on ClientDPMST. GetModBentoClients
            // compares them on the balance table's columns instead.
            if (DPCode != "0" && DPCode.ToUpper() != "ALL")
            {
                condistring += " and ClientDPMST.DPCode = '" + EscapeSql(DPCode) + "' ";
            }
            if (DPID != "0" && DPID.ToUpper() != "ALL")
            {
                condistring += " and ClientDPMST.DPId = '" + EscapeSql(DPID) + "' ";
            }

            StringBuilder Query = new StringBuilder();

            // The IFSC path keeps one balance row per ISIN, client, DP code and DP id: the row
            // whose date matches the grouped maximum. The caller filters are placed inside that
            // subquery, so they decide which rows take part in the maximum.
            if (ExchangeCode == "IFSC")
            {
                Query.Append("select moddepository.isincode, Mbroking.dbo.vw_ScripFamily.shortscrip as cScripcode,Mbroking.dbo.vw_ScripFamily.scripname as cscripName,Mbroking.dbo.clientdpmst.Clientcode as cclientcode,Mbroking.dbo.clientdpmst.Clientname as cclientname, Mbroking.dbo.CLIENTMST.Branch ,Mbroking.dbo.ScripFamily.Family,Mbroking.dbo.ScripSubFamily.Subfamily,Mbroking.dbo.SubCodeMst.Code ,Mbroking.dbo.SubCodeMst1.Code ,Mbroking.dbo.SubCodeMst2.Code , ");
                Query.Append("Mbroking.dbo.clintprmmst.attribute1Value,Mbroking.dbo.clintprmmst.attribute2value,Mbroking.dbo.ClientBenDPMST.bendpcode, ");
                Query.Append("ClientBenDPMST.bendpid,floppbalance.volume as nbenqty,ClientBenDPMST.startdate AS tranfromdate, ");
                // ToShortDateString formats the date in the current thread culture, and the server
                // then reads that literal under its own date settings. The column nnoofdays counts
                // days inclusively: a start date of the 1st and a ToDate of the 10th give DATEDIFF
                // 9 + 1 = 10. The columns nclientqty and nscripqty are always the constant 0.
                Query.Append("DATEDIFF(day,ClientBenDPMST.Startdate,'" + ToDate.ToShortDateString() + "')+1 as nnoofdays,0 as nclientqty, 0 as nscripqty, ");
                Query.Append("floppbalance.volume as nrunbal,");
                Query.Append("ScripFamily.Familyname as cFamilyName,ScripSubFamily.SubFamilyname as CSubFamilyName, ");
                Query.Append("SubCodeMst.CodeName ci1 , SubCodeMst1.CodeName ci2,SubCodeMst2.CodeName ci3,modbranch.cbranchname as cbranchname, ");
                Query.Append("moddepository.MarketRate as nmarketrate,modregion.cregioncode ,modregion.cregionname ,modzone.czonalcode ,modzone.czonalname ");
                Query.Append("from MDepmsgDB.dbo.fLdmstpdpSTKHoldSumm as floppbalance   ");
                Query.Append("inner join MDepmsgDB.dbo.FCLModMainAll as moddepository on floppbalance.ISIN = moddepository.isincode   ");
                // This join condition keeps only the FCLModMainAll row with the latest actdate for
                // each ISIN, so nmarketrate is that ISIN's most recent rate.
                Query.Append("And moddepository.actdate =(select top 1 pr.actdate from MDepmsgDB.dbo.FCLModMainAll pr where floppbalance.ISIN = pr.isincode  order by pr.actdate desc )   ");
                // The IFSC scrip lookup uses a fixed exchange code literal, while the other path
                // uses Common.CurrentExchangeCode.
                Query.Append("left join Mbroking.dbo.vw_ScripFamily on moddepository.isincode = Mbroking.dbo.vw_ScripFamily.isincode and vw_ScripFamily.exchangecode = '34' ");
                Query.Append("left outer join Mbroking.dbo.ClientDPMst on floppbalance.cdpid = ClientDPMst.DPId  and  floppbalance.cclientcode= ClientDPMst.clientcode  and Clientdpmst.DPCode = floppbalance.cdpcode ");
                Query.Append("LEFT JOIN Mbroking.dbo.ClientMst ON  floppbalance.cclientcode = ClientMst.ClientCode ");
                Query.Append("LEFT JOIN Mbroking.dbo.CLNTPRMMST clintprmmst ON clintprmmst.clicode = ClientMst.ClientCode ");
                Query.Append(" left outer join Mbroking.dbo.SCRIPFAMILY ON vw_ScripFamily.Family = ScripFamily.Family ");
                Query.Append(" left outer join Mbroking.dbo.SCRIPSUBFAMILY ON vw_ScripFamily.Subfamily = ScripSubFamily.SUBFAMily ");
                Query.Append(" left outer join Mbroking.dbo.SubCodeMst ON vw_ScripFamily.DealCode = SUBCODEMST.code ");
                Query.Append(" left outer join Mbroking.dbo.SubCodeMst SubCodeMst1 ON vw_ScripFamily.IntroCode = SubCodeMst1.CODE ");
                Query.Append(" left outer join Mbroking.dbo.SubCodeMst SubCodeMst2 ON vw_ScripFamily.TermCode = SubCodeMst2.CODE ");
                Query.Append("LEFT JOIN Mbroking.dbo.BRANCHMST AS modbranch ON ClientMst.BRANCH = modbranch.CBRANCHCODE ");
                // A beneficiary DP row joins only when the client DP row's cltdpno is also the
                // client's DefDPCode. Otherwise the bendpcode, bendpid and startdate columns are
                // NULL.
                Query.Append("LEFT JOIN Mbroking.dbo.ClientBenDPMST  ON ClientDPMST.cltdpno = ClientBenDPMST.cltdpno and ClientBenDPMST.cltdpno = ClientMst.DefDPCode ");
                Query.Append("LEFT OUTER JOIN Mbroking.dbo.FTRNCLNTENQSUMM on FTRNCLNTENQSUMM.CDPCODE = ClientDPMST.DPCode AND FTRNCLNTENQSUMM.CDPID = ClientDPMST.Dpid  and ClientDPMst.clientcode = FTRNCLNTENQSUMM.CCLIENTCODE	");
                Query.Append("LEFT JOIN Mbroking.dbo.REGIONMST AS modregion ON modbranch.regioncode = modregion.cregioncode ");
                Query.Append("LEFT JOIN Mbroking.dbo.ZONELOCATION AS modzone ON modbranch.zonalcode = modzone.czonalcode	");
                // The two branches differ in the subquery's select list. This branch projects
                // fcloppbalance's own ISIN, client, DP code and DP id beside max(Date). The else
                // branch projects the outer floppbalance columns.
                if (condistring.Trim().ToUpper().StartsWith("AND"))
                {
                    Query.Append("WHERE (floppbalance.[Date],floppbalance.ISIN,   ");
                    Query.Append("floppbalance.cclientcode,floppbalance.cdpcode,floppbalance.cdpid) in ");
                    Query.Append("((select max(fcloppbalance.[Date]),fcloppbalance.ISIN,fcloppbalance.cclientcode,fcloppbalance.cdpcode,fcloppbalance.cdpid  ");
                    Query.Append("from MDepmsgDB.dbo.fLdmstpdpSTKHoldSumm AS fcloppbalance    ");
                    Query.Append("LEFT JOIN Mbroking.dbo.ClientDPMST AS ClientDPMST  ON ClientDPMst.clientcode = fcloppbalance.cclientcode  and Clientdpmst.DPCode = fcloppbalance.cdpcode and ");
                    Query.Append("Clientdpmst.DPId = fcloppbalance.cdpID LEFT JOIN Mbroking.dbo.ClientMst AS ClientMst  ON   fcloppbalance.cclientcode = ClientMst.ClientCode  ");
                    // For branch "JV116" only, the subquery also joins FTRNCLNTENQSUMM. None of
                    // the predicates shown in this subquery refer to that table.
                    if (BranchCode == "JV116")
                    {
                        Query.Append(" LEFT JOIN Mbroking.dbo.FTRNCLNTENQSUMM ON FTRNCLNTENQSUMM.CDPCODE = ClientDPMST.DPCode AND FTRNCLNTENQSUMM.CDPID = ClientDPMST.Dpid  and  ClientDPMst.clientcode = FTRNCLNTENQSUMM.CCLIENTCODE  ");
                    }
                    Query.Append(" LEFT JOIN Mbroking.dbo.CLNTPRMMST AS clintprmmst ON clintprmmst.clicode = ClientMst.ClientCode ");

                    // An ISIN qualifies only if FCLModMainAll has a row for it dated on or before
                    // the top run date taken from dmstBenRunDate. That run date must be no later
                    // than ToDate, and the lookup also filters on the rundatetype, Client and Dorp
                    // flags.
                    Query.Append("where  fcloppbalance.ISIN IN (SELECT isincode FROM MDepmsgDB.[dbo].FCLModMainAll WHERE ACTDATE <=");
                    Query.Append("(SELECT top(1) c1Rundate FROM MDepmsgDB.dbo.dmstBenRunDate WHERE rundatetype='D' AND Client='A' AND Dorp='P' AND c1rundate<='" + ToDate.ToShortDateString() + "'   ");
                    // Rows are limited to the same calendar year as ToDate, and rows whose partid
                    // is 'FREEZE' are dropped.
                    Query.Append("ORDER BY actdate desc)) and  YEAR(fcloppbalance.[Date])=Year('" + ToDate.ToShortDateString() + "') and fcloppbalance.partid !='FREEZE' ");
                    // isnull treats a missing flag as '0', so only rows with ClientDPMST.InActive
                    // = '1' or ClientMst.Active = '1' are excluded. The caller filters are
                    // appended directly after this line.
                    Query.Append("AND isnull(ClientDPMST.InActive, '0') <> '1' AND isnull(ClientMst.Active, '0') <> '1' " +  condistring + "  " + Environment.NewLine);
                    Query.Append("group by fcloppbalance.ISIN,fcloppbalance.cclientcode,fcloppbalance.cdpcode,fcloppbalance.cdpid)	 ");
                    // Drops holdings whose absolute volume, rounded to 4 places, is below 0.01.
                    // For example, 0.004 is dropped and -0.5 is kept. Negative rows are then
                    // removed by the NBENQTY > 0 filter at the end.
                    Query.Append(" ) AND(ABS(round(floppbalance.volume,4)) >= .01) ");
                }
                else
                { 
                    Query.Append("WHERE   ");
                    Query.Append("(floppbalance.[Date],floppbalance.ISIN,   ");
                    Query.Append("floppbalance.cclientcode,floppbalance.cdpcode,floppbalance.cdpid) in ");
                    Query.Append("((select max(fcloppbalance.[Date]),fcloppbalance.ISIN,   ");
                    Query.Append("floppbalance.cclientcode,floppbalance.cdpcode,floppbalance.cdpid ");
                    Query.Append(" from MDepmsgDB.dbo.fLdmstpdpSTKHoldSumm as fcloppbalance    ");
                    Query.Append("LEFT JOIN Mbroking.dbo.ClientDPMST AS ClientDPMST ON ClientDPMst.clientcode = fcloppbalance.cclientcode ");
                    Query.Append("and Clientdpmst.DPCode = fcloppbalance.cdpcode and Clientdpmst.DPId = fcloppbalance.cdpID  ");
                    Query.Append("LEFT JOIN Mbroking.dbo.ClientMst AS ClientMst ON fcloppbalance.cclientcode = ClientMst.ClientCode  ");
                    if (BranchCode == "JV116")
                    {
                        Query.Append(" LEFT JOIN Mbroking.dbo.FTRNCLNTENQSUMM ON FTRNCLNTENQSUMM.CDPCODE = ClientDPMST.DPCode AND FTRNCLNTENQSUMM.CDPID = ClientDPMST.Dpid  and  ClientDPMst.clientcode = FTRNCLNTENQSUMM.CCLIENTCODE  ");
                    }
                    Query.Append(" LEFT JOIN Mbroking.dbo.CLNTPRMMST AS clintprmmst ON clintprmmst.clicode = ClientMst.ClientCode  ");                    
                    Query.Append("where  fcloppbalance.ISIN IN (SELECT isincode FROM MDepmsgDB.[dbo].FCLModMainAll WHERE ACTDATE <=     ");
                    Query.Append("(SELECT top(1) c1Rundate FROM MDepmsgDB.dbo.dmstBenRunDate WHERE rundatetype='D' AND Client='A' AND Dorp='P' AND c1rundate<='" + ToDate.ToShortDateString() + "'   ");
                    Query.Append("ORDER BY actdate desc)) and  YEAR(fcloppbalance.[Date])=Year('" + ToDate.ToShortDateString() + "') and fcloppbalance.partid !='FREEZE' ");
                    Query.Append("AND isnull(ClientDPMST.InActive, '0') <> '1' AND isnull(ClientMst.Active, '0') <> '1' " + condistring + "  " + Environment.NewLine);
                    Query.Append("group by fcloppbalance.ISIN,fcloppbalance.cclientcode,   ");
                    Query.Append("fcloppbalance.cdpcode,fcloppbalance.cdpid)	 ");
                    Query.Append(" ) AND(ABS(round(floppbalance.volume,4)) >= .01) ");
                }
                // Only when both DPID "CD001" and DPCode "13033500" match exactly, balance rows
                // with ledger codes RF20, RF30 and RF40 are excluded. The same rule appears on the
                // non-IFSC path and in GetModBentoClients.
                if (DPID == "CD001" && DPCode == "13033500")
                {
                    Query.AppendLine("and floppbalance.yledgercode not in ('RF20','RF30','RF40') ");
                }
                Query.AppendLine(" order by Mbroking.dbo.vw_ScripFamily.ScripName,Mbroking.dbo.ScripFamily.Familyname,Mbroking.dbo.ScripSubFamily.SubFamilyname");
            }
            else
            {
                // Maps GroupBy onto one extra GROUP BY column: "ClientCode" adds cclientcode,
                // "ScripCode" adds ModMain.ISIN, "DPCode" adds cdpcode and "DPID" adds cdpid. Any
                // other value, null included, adds nothing. The choice only adds a grouping key;
                // it does not change the selected columns.
                string strGroupBy = string.Empty;
                if (GroupBy == "ClientCode")
                {
                    strGroupBy = ",floppbalance.cclientcode";
                }
                else if (GroupBy == "ScripCode")
                {
                    strGroupBy = ",ModMain.ISIN";
                }
                else if (GroupBy == "DPCode")
                {
                    strGroupBy = ",floppbalance.cdpcode";
                }
                else if (GroupBy == "DPID")
                {
                    strGroupBy = ",floppbalance.cdpid";
                }
                else
                {
                    strGroupBy = string.Empty;
                }

                // The three SubCodeMst.Code columns are left unaliased, so the result carries more
                // than one column named Code.
                Query.Append("select ModMain.isincode, Mbroking.dbo.vw_ScripFamily.shortscrip as cScripcode,Mbroking.dbo.vw_ScripFamily.scripname as cscripName,Mbroking.dbo.clientdpmst.Clientcode as cclientcode,Mbroking.dbo.clientdpmst.Clientname as cclientname, Mbroking.dbo.CLIENTMST.Branch ,Mbroking.dbo.ScripFamily.Family,Mbroking.dbo.ScripSubFamily.Subfamily,Mbroking.dbo.SubCodeMst.Code ,Mbroking.dbo.SubCodeMst1.Code ,Mbroking.dbo.SubCodeMst2.Code , ");
                Query.Append("Mbroking.dbo.clintprmmst.attribute1Value,Mbroking.dbo.clintprmmst.attribute2value,Mbroking.dbo.ClientBenDPMST.bendpcode, ");
                Query.Append("ClientBenDPMST.bendpid,floppbalance.volume as nbenqty,ClientBenDPMST.startdate AS tranfromdate, ");
                Query.Append("DATEDIFF(day,ClientBenDPMST.Startdate,'" + ToDate.ToShortDateString() + "')+1 as nnoofdays,0 as nclientqty, 0 as nscripqty, ");
                Query.Append("floppbalance.volume as nrunbal,");
                Query.Append("ScripFamily.Familyname as cFamilyName,ScripSubFamily.SubFamilyname as CSubFamilyName, ");
                Query.Append("SubCodeMst.CodeName ci1 , SubCodeMst1.CodeName ci2,SubCodeMst2.CodeName ci3,modbranch.cbranchname as cbranchname, ");
                Query.Append("modmain.MarketRate as nmarketrate,modregion.cregioncode ,modregion.cregionname ,modzone.czonalcode ,modzone.czonalname ");
                // Balance rows join to the client master with a left join, so holdings without a
                // client row still appear, with NULL client details.
                Query.Append("from mdepmsgdb.dbo.fLdmstpdpSTKHoldSumm floppbalance left join Mbroking.dbo.ClientMst on floppbalance.cclientcode = Mbroking.dbo.ClientMst.ClientCode ");
                Query.Append("left join Mbroking.dbo.CLNTPRMMST clintprmmst on clintprmmst.clicode = ClientMst.ClientCode ");
                Query.Append("inner join MDepmsgDB.dbo.FCLModMainAll as modmain on floppbalance.isin = modmain.isincode And modmain.actdate = (select top 1 pr.actdate from MDepmsgDB.dbo.FCLModMainAll pr where floppbalance.ISIN = pr.isincode  order by pr.actdate desc ) ");
                // The current exchange code is interpolated straight into the literal without
                // EscapeSql.
                Query.Append($"left join Mbroking.dbo.vw_ScripFamily on modmain.isincode = Mbroking.dbo.vw_ScripFamily.isincode and vw_ScripFamily.exchangecode = '{Common.CurrentExchangeCode}' ");
                Query.Append(" left outer join Mbroking.dbo.ClientDPMST ON   Mbroking.dbo.ClientMst.ClientCode = Mbroking.dbo.ClientDPMST.Clientcode ");
                Query.Append("and  floppbalance.cclientcode= ClientDPMST.clientcode  and Clientdpmst.DPCode = floppbalance.cdpcode and Clientdpmst.DPId = floppbalance.cdpid ");
                Query.Append(" left outer join Mbroking.dbo.ClientBenDPMST on ClientDPMST.cltdpno = ClientBenDPMST.cltdpno  and ClientBenDPMST.cltdpno = ClientMst.DefDPCode");
                Query.Append(" left outer join Mbroking.dbo.ScripFamily on vw_ScripFamily.Family = ScripFamily.Family ");
                Query.Append(" left outer join Mbroking.dbo.ScripSubFamily on vw_ScripFamily.Subfamily = ScripSubFamily.SUBFAMily ");
                Query.Append(" left outer join Mbroking.dbo.SubCodeMst on vw_ScripFamily.DealCode = SUBCODEMST.code ");
                Query.Append(" left outer join Mbroking.dbo.SubCodeMst SubCodeMst1 ON vw_ScripFamily.IntroCode = SubCodeMst1.CODE ");
                Query.Append(" left outer join Mbroking.dbo.SubCodeMst SubCodeMst2 ON vw_ScripFamily.TermCode = SubCodeMst2.CODE ");
                Query.Append(" LEFT JOIN Mbroking.dbo.BRANCHMST AS modbranch ON ClientMst.BRANCH = modbranch.CBRANCHCODE ");
                Query.Append("LEFT OUTER JOIN Mbroking.dbo.FTRNCLNTENQSUMM on FTRNCLNTENQSUMM.CDPCODE = ClientDPMST.DPCode AND FTRNCLNTENQSUMM.CDPID = ClientDPMST.Dpid  and ClientDPMst.clientcode = FTRNCLNTENQSUMM.CCLIENTCODE ");
                Query.Append("LEFT JOIN Mbroking.dbo.REGIONMST AS modregion ON modbranch.regioncode = modregion.cregioncode ");
                Query.Append("LEFT JOIN Mbroking.dbo.ZONELOCATION AS modzone ON modbranch.zonalcode = modzone.czonalcode	");
                // Turns the filter string into a WHERE clause. Trim followed by Substring(3)
                // removes the first "and"; for example, " and A = 1 and B = 2 " becomes "WHERE A =
                // 1 and B = 2". When there are no filters, "WHERE 1=1 " is used so the "and ..."
                // lines that follow still parse.
                if (condistring.Trim().ToUpper().StartsWith("AND")) { condistring = "WHERE" + condistring.Trim().Substring(3); }
                else { condistring = "WHERE 1=1 " + condistring; }
                Query.Append(condistring + " " + Environment.NewLine);
                // Keeps only balance rows dated at the maximum date found in fLDstpdpSTKHoldsumm.
                // This is one global date, not the latest date per holding.
                Query.Append("and floppbalance.[Date] = (Select max(date) from MDepmsgDB.dbo.fLDstpdpSTKHoldsumm) " + Environment.NewLine);
                if (DPID == "CD001" && DPCode == "13033500")
                {
                    Query.AppendLine("and floppbalance.yledgercode not in ('RF20','RF30','RF40') ");
                }
                // The GROUP BY lists every non-aggregated selected expression, and volume is part
                // of the key. It therefore acts as a DISTINCT over the projected rows: nothing is
                // summed.
                Query.Append("group by ModMain.isincode, Mbroking.dbo.vw_ScripFamily.shortscrip ,Mbroking.dbo.vw_ScripFamily.scripname ,Mbroking.dbo.clientdpmst.Clientcode ,Mbroking.dbo.clientdpmst.Clientname , Mbroking.dbo.CLIENTMST.Branch ,Mbroking.dbo.ScripFamily.Family,Mbroking.dbo.ScripSubFamily.Subfamily,Mbroking.dbo.SubCodeMst.Code ,Mbroking.dbo.SubCodeMst1.Code ,Mbroking.dbo.SubCodeMst2.Code , ");
                Query.Append("Mbroking.dbo.clintprmmst.attribute1Value,Mbroking.dbo.clintprmmst.attribute2value,Mbroking.dbo.ClientBenDPMST.bendpcode, ");
                Query.Append("ClientBenDPMST.bendpid,floppbalance.volume,ClientBenDPMST.startdate , ");
                Query.Append(" ScripFamily.Familyname,ScripSubFamily.SubFamilyname, ");
                Query.Append("SubCodeMst.CodeName , SubCodeMst1.CodeName ,SubCodeMst2.CodeName,modbranch.cbranchname, ");
                Query.Append("modmain.MarketRate,modregion.cregioncode ,modregion.cregionname ,modzone.czonalcode ,modzone.czonalname  " + strGroupBy + "  " + Environment.NewLine);
                Query.AppendLine(" order by Mbroking.dbo.vw_ScripFamily.ScripName,Mbroking.dbo.ScripFamily.Familyname,Mbroking.dbo.ScripSubFamily.SubFamilyname");
            }


            // Sends the whole built text as one batch and receives the rows as a DataTable.
            DataTable dtHolding = objtransaction.ExecSql(Query.ToString());

            // Maps each row by column name. DataTable name lookup falls back to case-insensitive
            // matching, so "CI3" resolves to the ci3 alias and "ISINCODE" resolves to isincode.
            // The dealer, team leader, introducer and relationship properties all read the same
            // "Code" column. The regional, zonal and other hierarchy properties all read ci3
            // rather than the modregion or modzone columns the query selects.
            listBeneficiaryholding = dtHolding.AsEnumerable().Select(row => new BeneficiaryholdingSC
            {
                CISINCODE = bllBase.String(row[@"ISINCODE"], true),
                CSCRIPCODE = bllBase.String(row[@"cScripcode"], true),
                CSCRIPNAME = bllBase.String(row[@"cscripName"], true),
                CCLIENTCODE = bllBase.String(row[@"cclientcode"], true),
                CCLIENTNAME = bllBase.String(row[@"cclientname"], true),
                CBRANCHCODE = bllBase.String(row[@"Branch"], true),
                CFAMILY = bllBase.String(row[@"Family"], true),
                CSUBFAMILY = bllBase.String(row[@"Subfamily"], true),
                CDEALER = bllBase.String(row[@"Code"], true),
                CTEAMLEADER = bllBase.String(row[@"Code"], true),
                CINTRODUCERCODE = bllBase.String(row[@"Code"], true),
                CRELATIONSHIPCODE = bllBase.String(row[@"Code"], true),
                CRELATIONSHIP = bllBase.String(row[@"Code"], true),
                CBENDPCODE = bllBase.String(row[@"bendpcode"], true),
                CBENDPID = bllBase.String(row[@"bendpid"], true),
                NVALLAN = bllBase.Int32(row[@"nbenqty"]),
                DTRANSACTIONDATE = bllBase.DateTime(row[@"tranfromdate"]),
                NNOOFDAYS = bllBase.Double(row[@"nnoofdays"]),
                NBENQTY = bllBase.Double(row[@"nbenqty"]),
                NCLIENTQTY = bllBase.Int64(row[@"nclientqty"]),
                NSCRIPQTY = bllBase.Int64(row[@"nscripqty"]),
                NRUNBAL = bllBase.Int64(row[@"nrunbal"]),
                Cfamilyname = bllBase.String(row[@"cFamilyName"], true),
                Csubfamilyname = bllBase.String(row[@"CSubFamilyName"], true),
                Cdealername = bllBase.String(row[@"ci1"], true),
                Cteamleadername = bllBase.String(row[@"ci2"], true),
                Cintroducername = bllBase.String(row[@"ci3"], true),
                Crelationshipname = bllBase.String(row[@"CI3"], true),
                Cnationalheadcode = bllBase.String(row[@"CI3"], true),
                Cnationalheadname = bllBase.String(row[@"CI3"], true),
                Cregionalheadcode = bllBase.String(row[@"CI3"], true),
                Cregionalheadname = bllBase.String(row[@"CI3"], true),
                Cregionalmanagercode = bllBase.String(row[@"CI3"], true),
                Cregionalmanagername = bllBase.String(row[@"CI3"], true),
                Careamanagercode = bllBase.String(row[@"CI3"], true),
                Careamanagername = bllBase.String(row[@"CI3"], true),
                Cbranchmanagercode = bllBase.String(row[@"CI3"], true),
                Cbranchmanagername = bllBase.String(row[@"CI3"], true),
                Cclusterheadcode = bllBase.String(row[@"CI3"], true),
                Cclusterheadname = bllBase.String(row[@"CI3"], true),
                Cteammanagercode = bllBase.String(row[@"CI3"], true),
                Cteammanagername = bllBase.String(row[@"CI3"], true),
                Cbranchname = bllBase.String(row[@"cbranchname"], true),
                Cregioncode = bllBase.String(row[@"CI3"], true),
                Cregionname = bllBase.String(row[@"CI3"], true),
                Czonalcode = bllBase.String(row[@"CI3"], true),
                Czonalname = bllBase.String(row[@"CI3"], true),
                NMARKETRATE = bllBase.Double(row[@"nmarketrate"])
            }).ToList();

            // Drops rows with zero or negative beneficiary quantity. These can pass the SQL volume
            // test, which compares absolute values.
            return listBeneficiaryholding.Where(c => c.NBENQTY > 0).ToList();
        }

        /// <summary>
        /// Builds a client holdings listing on the same table joins as the non-IFSC path of
        /// GetBeneficiaryHoldings and maps it into ModBentoClientSC. There is no IFSC variant, and
        /// no Zonalcode filter is applied here. Rows for one bendpid value are excluded in C#, and
        /// no quantity filter follows.
        /// </summary>
        public List<ModBentoClientSC> GetModBentoClients(DateTime FromDate, DateTime ToDate, string ExchangeCode, string UserID, string BankID, string SegmentCode, string SegmentCode1, string BranchCode, string SubBrokerCode, string DealerCode, string TeamLeaderCode, string IntroducerCode, string ClientCode, string ScripCode, string DPCode, string DPID, string GroupBy, string RelationShipCode, string BenDPCode, string BenDPID, string Regioncode, string Zonalcode, string ClusterHeadCode)
        {
            DAL.daTransactions objtransaction = new DAL.daTransactions();
            if (IsDisposable) return null;
            GetConn();
            GetTransactionConnection();
            List<ModBentoClientSC> listModBentoClient = new List<ModBentoClientSC>();
            // Each filter goes on its own line with AppendLine. The first fragment that begins
            // with "and" is later rewritten into the WHERE keyword.
            StringBuilder stbCondition = new StringBuilder();
            
            if (BenDPCode != "0" && BenDPCode.ToUpper() != "ALL")
            {
                // A null or non-numeric BenDPCode fails here in the same way as in
                // GetBeneficiaryHoldings.
                stbCondition.AppendLine("and Mbroking.dbo.CLIENTBENDPMST.BendpCode = " + SqlNumber(BenDPCode)); 
            }
            if (BenDPID != "0" && BenDPID.ToUpper() != "ALL")
            {
                stbCondition.AppendLine(" and Mbroking.dbo.CLIENTBENDPMST.BendpId = " + SqlNumber(BenDPID)); 
            }
            if (BranchCode != "0" && BranchCode.ToUpper() != "ALL")
            {
                stbCondition.AppendLine(" and Mbroking.dbo.CLIENTMST.branch = '" + EscapeSql(BranchCode) + "'"); 
            }
            if (Regioncode != "0" && Regioncode.ToLower() != "all")
            {
                stbCondition.AppendLine("and (modbranch.REGIONCODE = '" + EscapeSql(Regioncode) + "' OR '" + EscapeSql(Regioncode) + "' = '0') "); 
            }

            // Only the exact "All" skips this and the following filters; other casings reach
            // SqlNumber or are used as literal values.
            if (TeamLeaderCode != "0" && TeamLeaderCode != "All")
            {
                stbCondition.AppendLine(" and Mbroking.dbo.CLIENTMST.teamleader1 = " + SqlNumber(TeamLeaderCode)); 
            }
            if (IntroducerCode != "0" && IntroducerCode != "All")
            {
                stbCondition.AppendLine("and Mbroking.dbo.CLIENTMST.introducer = " + SqlNumber(IntroducerCode)); 
            }
            if (ClientCode != "0" && ClientCode != "All")
            {
                stbCondition.AppendLine(" and Mbroking.dbo.CLIENTMST.client1 = '" + EscapeSql(ClientCode) + "' "); 
                
            }
            if (ScripCode != "" && ScripCode != "All")
            {
                stbCondition.AppendLine(" and vw_ScripFamily.shortscrip = '" + EscapeSql(ScripCode) + "'"); 
            }
            if (DealerCode != "0" && DealerCode != "All")
            {
                stbCondition.AppendLine(" and SUBCODEMST.code = " + SqlNumber(DealerCode)); 
            }
            if (RelationShipCode != "0" && RelationShipCode != "All")
            {
                stbCondition.AppendLine(" and CLIENTMST.relationship = " + SqlNumber(RelationShipCode)); 
            }
            if (SubBrokerCode != "0" && SubBrokerCode != "All")
            {
                stbCondition.AppendLine(" and SubCodeMst.subcode1 = " + SqlNumber(SubBrokerCode)); 
            }
            if (SegmentCode != "" && SegmentCode != "All")
            {
                stbCondition.AppendLine(" and SCRIPFAMILY.family = '" + EscapeSql(SegmentCode) + "'"); 
            }
            if (SegmentCode1 != "" && SegmentCode1 != "All")
            {
                stbCondition.AppendLine(" and SCRIPSUBFAMILY.SUBFAMILY = '" + EscapeSql(SegmentCode1) + "' "); 
            }
            if (DPCode != "0" && DPCode.ToUpper() != "ALL")
            {
                // DP code and DP id filter on floppbalance.cdpcode and floppbalance.cdpid, so they
                // apply even when no ClientDPMST row matches.
                stbCondition.AppendLine(" and floppbalance.cdpcode = '" + EscapeSql(DPCode) + "' "); 
            }
            if (DPID != "0" && DPID.ToUpper() != "ALL")
            {
                stbCondition.AppendLine(" and floppbalance.cdpid = '" + EscapeSql(DPID) + "' "); 
            }

            // Without a match, strGroupBy stays empty, so no extra grouping column is added.
            string strGroupBy = string.Empty;
            if (GroupBy == "ClientCode")
            {
                strGroupBy = ",floppbalance.cclientcode";
            }
            else if (GroupBy == "ScripCode")
            {
                strGroupBy = ",ModMain.ISIN";
            }
            else if (GroupBy == "DPCode")
            {
                strGroupBy = ",floppbalance.cdpcode";
            }
            else if (GroupBy == "DPID")
            {
                strGroupBy = ",floppbalance.cdpid";
            }

            StringBuilder sbrQuery = new StringBuilder();
            // Unlike GetBeneficiaryHoldings, the three SubCodeMst codes get distinct aliases
            // (dealer, introcode, termcode). The balance table's DP code, DP id and ledger code
            // are also exposed as dpcode, dpid and clientsoid.
            sbrQuery.AppendLine("select ModMain.isincode, Mbroking.dbo.vw_ScripFamily.shortscrip as cScripcode,Mbroking.dbo.vw_ScripFamily.scripname as cscripName,Mbroking.dbo.clientdpmst.Clientcode as cclientcode,Mbroking.dbo.clientdpmst.Clientname as cclientname, Mbroking.dbo.CLIENTMST.Branch ,Mbroking.dbo.ScripFamily.Family,Mbroking.dbo.ScripSubFamily.Subfamily,Mbroking.dbo.SubCodeMst.Code dealer,Mbroking.dbo.SubCodeMst1.Code introcode,Mbroking.dbo.SubCodeMst2.Code termcode ,");
            sbrQuery.AppendLine("Mbroking.dbo.ClientBenDPMST.bendpcode, ClientBenDPMST.bendpid,floppbalance.cdpcode dpcode,floppbalance.cdpid dpid, floppbalance.yledgercode clientsoid, ");
            sbrQuery.AppendLine("Mbroking.dbo.clintprmmst.attribute1Value,Mbroking.dbo.clintprmmst.attribute2value, floppbalance.volume SERIAL,");
            sbrQuery.AppendLine("clientmst.relationship ,clintprmmst.attribute1Value prefixcode,0 NRECEIPT, 0 NDELIVERY,floppbalance.volume NBALANCE,");
            sbrQuery.AppendLine("Mbroking.dbo.ClientBenDPMST.bendpcode, ClientBenDPMST.bendpid,floppbalance.volume as nbenqty,ClientBenDPMST.startdate AS tranfromdate, ");
            // ToDate is concatenated through DateTime.ToString(), so the literal includes the time
            // part in the current culture's format. GetBeneficiaryHoldings uses the short date
            // instead.
            sbrQuery.AppendLine("DATEDIFF(day,ClientBenDPMST.Startdate,'" + ToDate + "')+1 as nnoofdays, ");
            sbrQuery.AppendLine("floppbalance.volume as nrunbal,");
            sbrQuery.AppendLine("ScripFamily.Familyname as cFamilyName,ScripSubFamily.SubFamilyname as CSubFamilyName, ");
            sbrQuery.AppendLine("SubCodeMst.CodeName ci1 , SubCodeMst1.CodeName ci2,SubCodeMst2.CodeName ci3,modbranch.cbranchname as cbranchname, ");
            sbrQuery.AppendLine("modmain.MarketRate as nmarketrate ");
            sbrQuery.AppendLine("from mdepmsgdb.dbo.fLdmstpdpSTKHoldSumm floppbalance left join Mbroking.dbo.ClientMst on floppbalance.cclientcode = Mbroking.dbo.ClientMst.ClientCode ");
            sbrQuery.AppendLine("left join Mbroking.dbo.CLNTPRMMST clintprmmst on clintprmmst.clicode = ClientMst.ClientCode ");
            sbrQuery.AppendLine("inner join MDepmsgDB.dbo.FCLModMainAll as modmain on floppbalance.isin = modmain.isincode And modmain.actdate = (select top 1 pr.actdate from MDepmsgDB.dbo.FCLModMainAll pr where floppbalance.ISIN = pr.isincode  order by pr.actdate desc ) ");
            sbrQuery.AppendLine($"left join Mbroking.dbo.vw_ScripFamily on modmain.isincode = Mbroking.dbo.vw_ScripFamily.isincode and vw_ScripFamily.exchangecode = '{Common.CurrentExchangeCode}' ");
            sbrQuery.AppendLine(" left outer join Mbroking.dbo.ClientDPMST ON   Mbroking.dbo.ClientMst.ClientCode = Mbroking.dbo.ClientDPMST.Clientcode ");
            sbrQuery.AppendLine("and  floppbalance.cclientcode= ClientDPMST.clientcode  and Clientdpmst.DPCode = floppbalance.cdpcode and Clientdpmst.DPId = floppbalance.cdpid ");
            sbrQuery.AppendLine(" left outer join Mbroking.dbo.ClientBenDPMST on ClientDPMST.cltdpno = ClientBenDPMST.cltdpno  and ClientBenDPMST.cltdpno = ClientMst.DefDPCode");
            sbrQuery.AppendLine(" left outer join Mbroking.dbo.ScripFamily on vw_ScripFamily.Family = ScripFamily.Family ");
            sbrQuery.AppendLine(" left outer join Mbroking.dbo.ScripSubFamily on vw_ScripFamily.Subfamily = ScripSubFamily.SUBFAMily");
            sbrQuery.AppendLine(" left outer join Mbroking.dbo.SubCodeMst on vw_ScripFamily.DealCode = SUBCODEMST.code ");
            sbrQuery.AppendLine(" left outer join Mbroking.dbo.SubCodeMst SubCodeMst1 ON vw_ScripFamily.IntroCode = SubCodeMst1.CODE ");
            sbrQuery.AppendLine(" left outer join Mbroking.dbo.SubCodeMst SubCodeMst2 ON vw_ScripFamily.TermCode = SubCodeMst2.CODE ");
            sbrQuery.AppendLine(" LEFT JOIN Mbroking.dbo.BRANCHMST AS modbranch ON ClientMst.BRANCH = modbranch.CBRANCHCODE ");
            sbrQuery.AppendLine("LEFT OUTER JOIN Mbroking.dbo.FTRNCLNTENQSUMM on FTRNCLNTENQSUMM.CDPCODE = ClientDPMST.DPCode AND FTRNCLNTENQSUMM.CDPID = ClientDPMST.Dpid  and ClientDPMst.clientcode = FTRNCLNTENQSUMM.CCLIENTCODE ");
            sbrQuery.AppendLine(" LEFT JOIN Mbroking.dbo.REGIONMST AS modregion ON modbranch.regioncode = modregion.cregioncode ");
            sbrQuery.AppendLine("LEFT JOIN Mbroking.dbo.ZONELOCATION AS modzone ON modbranch.zonalcode = modzone.czonalcode	");
            // Same WHERE rewrite as the non-IFSC holdings query: the trimmed text loses its first
            // three characters, "and". With no filters, "where 1=1 " is followed by the empty
            // builder text.
            if (stbCondition.ToString().Trim().ToUpper().StartsWith("AND"))
            {
                sbrQuery.AppendLine("where " + stbCondition.ToString().Trim().Substring(3));
            }
            else
            {
                sbrQuery.AppendLine("where 1=1 " + stbCondition.ToString());
            }
            // Limits the listing to the single latest date in fLDstpdpSTKHoldsumm.
            sbrQuery.AppendLine("and floppbalance.[Date] = (Select max(date) from MDepmsgDB.dbo.fLDstpdpSTKHoldsumm) ");
            if (DPID == "CD001" && DPCode == "13033500")
            {
                sbrQuery.AppendLine("and floppbalance.yledgercode not in ('RF20','RF30','RF40')  ");
            }
            // The GROUP BY repeats the selected expressions, volume included, so it removes
            // duplicate rows rather than totalling volumes. strGroupBy is appended after
            // modmain.MarketRate.
            sbrQuery.AppendLine("group by ModMain.isincode, Mbroking.dbo.vw_ScripFamily.shortscrip ,Mbroking.dbo.vw_ScripFamily.scripname ,Mbroking.dbo.clientdpmst.Clientcode ,Mbroking.dbo.clientdpmst.Clientname , Mbroking.dbo.CLIENTMST.Branch ,Mbroking.dbo.ScripFamily.Family,Mbroking.dbo.ScripSubFamily.Subfamily,Mbroking.dbo.SubCodeMst.Code ,Mbroking.dbo.SubCodeMst1.Code ,Mbroking.dbo.SubCodeMst2.Code , ");
            sbrQuery.AppendLine("Mbroking.dbo.clintprmmst.attribute1Value,Mbroking.dbo.clintprmmst.attribute2value,Mbroking.dbo.ClientBenDPMST.bendpcode, ");
            sbrQuery.AppendLine("ClientBenDPMST.bendpid,floppbalance.volume,ClientBenDPMST.startdate , ");
            sbrQuery.AppendLine("floppbalance.volume , ");
            sbrQuery.AppendLine(" ScripFamily.Familyname,ScripSubFamily.SubFamilyname, ");
            sbrQuery.AppendLine(" floppbalance.cdpcode,floppbalance.cdpid, floppbalance.yledgercode, ");
            sbrQuery.AppendLine("clientmst.relationship, clintprmmst.attribute1Value,");
            sbrQuery.AppendLine("SubCodeMst.CodeName , SubCodeMst1.CodeName ,SubCodeMst2.CodeName,modbranch.cbranchname, ");
            sbrQuery.AppendLine("modmain.MarketRate " + strGroupBy + "  " + Environment.NewLine); 
            sbrQuery.AppendLine("order by Mbroking.dbo.vw_ScripFamily.ScripName,Mbroking.dbo.ScripFamily.Familyname,Mbroking.dbo.ScripSubFamily.SubFamilyname");

            // Uses the ExecSql overload that takes a parameter argument, passed as null, and an
            // explicit CommandType.Text.
            DataTable dtBento = objtransaction.ExecSql(sbrQuery.ToString(), null, CommandType.Text);

            // Field<string> returns null for a DBNull bendpid, and null differs from the literal,
            // so rows without a beneficiary DP are kept. A non-string bendpid column would make
            // Field<string> throw InvalidCastException. Every property is read by column name
            // through BLLConverter, except CPREFIX, which reads the prefixcode alias through
            // bllBase.String. Renaming an alias in the SELECT therefore changes what reaches the
            // model.
            listModBentoClient = dtBento.AsEnumerable()
                .Where(row => row.Field<string>(@"bendpid") != @"1100000002")
                .Select(row => new ModBentoClientSC
                {
                    TRANSACTION = BLLConverter.GetDouble(row, @"tran_det_slno"),
                    SUBTRANS = BLLConverter.GetDouble(row, @"TRAN_SUBOTRNSNO"),
                    EXCHCODE = BLLConverter.GetString(row, @"EXCHANGECODE"),
                    ISINCODE = BLLConverter.GetString(row, @"ISINCODE"),
                    SHORTSCRIP = BLLConverter.GetString(row, @"SHORTSCRIP"),
                    EGROUP = BLLConverter.GetString(row, @"EGROUP"),
                    VALLAN = BLLConverter.GetInt32(row, @"NVALLAND"),
                    COMPCODE = BLLConverter.GetString(row, @"COMPCODE"),
                    GIVQTY = BLLConverter.GetDouble(row, @"NQUANTITY"),
                    NMARKETVALUE = BLLConverter.GetDouble(row, @"nmarkvalue"),
                    NMARKETRATE = BLLConverter.GetDouble(row, @"NMARKETRATE"),
                    CBRANCHCODE = BLLConverter.GetString(row, @"cbranchcode"),
                    CTERMCODE = BLLConverter.GetString(row, @"CTERMCODE"),
                    CDEALERCODE = BLLConverter.GetString(row, @"cdealercode"),
                    CFAMILYCODE = BLLConverter.GetString(row, @"cfamilycode"),
                    CSUBCODE = BLLConverter.GetString(row, @"cSubcode"),
                    CTEAMLEADERCODE = BLLConverter.GetString(row, @"CORDERSOURCE"),
                    CINTRODUCERCODE = BLLConverter.GetString(row, @"CINTRODUCERCODE"),
                    SERIAL = BLLConverter.GetDouble(row, @"nserialnoto"),
                    GIVDEPOSITORY = BLLConverter.GetString(row, @"gCDPCODE"),
                    RECDEPOSITORY = BLLConverter.GetString(row, @"CDPCODE"),
                    CPREFIX = bllBase.String(row[@"prefixcode"], true),
                    DPCODE = BLLConverter.GetString(row, @"CDPCODE"),
                    DPID = BLLConverter.GetString(row, @"CDPID"),
                    CLIENTOCODE = BLLConverter.GetString(row, @"CLIENTCODE"),
                    CLIENTNAME = BLLConverter.GetString(row, @"CLIENTNAME"),
                    DIRCLINT = BLLConverter.GetString(row, @"CISURGENTORDER"),
                    ACTIVE = BLLConverter.GetString(row, @"CNOTE"),
                    NTOTID = BLLConverter.GetDouble(row, @"ntotid"),
                    CRESTRICTOUTGOING = BLLConverter.GetString(row, @"CRESTRICTOUTGOING"),
                    CUNKNOWNID = BLLConverter.GetString(row, @"cunknownid"),
                    CSENDSMS = BLLConverter.GetString(row, @"CSENDSMS"),
                    CINDICATOR = BLLConverter.GetString(row, @"cindicator"),
                    NVALUE = BLLConverter.GetDouble(row, @"nvalue"),
                    CMOBILE = BLLConverter.GetString(row, @"CMOBILE"),
                    CSMSMESSAGE = BLLConverter.GetString(row, @"csmsmessage"),
                    CFROMDPCODE = BLLConverter.GetString(row, @"cfromdpcode"),
                    CFROMDPID = BLLConverter.GetString(row, @"CFROMDPID"),
                    CDESCRIPTION = BLLConverter.GetString(row, @"CDESCRIPTION"),
                    CDEPOSITORYNAME = BLLConverter.GetString(row, @"CDEPOSITORYNAME")
                }).ToList();

            // Returns every mapped row; unlike GetBeneficiaryHoldings, there is no
            // positive-quantity filter.
            return listModBentoClient;
        }

        /// <summary>
        /// Looks up one beneficiary DP master record by id and code. It returns a default
        /// GetBenMaster when nothing matches, and null only when IsDisposable is set. Of the
        /// arguments, only benDppId and benDpcode take part in the query.
        /// </summary>
        public Model.GetBenMaster Getben_benMasterDetails(DateTime FromDate, DateTime ToDate, string companycode, string exchcode, string benDppId, string benDpcode, string userid, string bankID)
        {
            DAL.daTransactions objtransaction = new DAL.daTransactions();
            if (this.IsDisposable) return null;
            this.GetConn(1);

            this.GetTransactionConnection();

            GetBenMaster sproc = new GetBenMaster();

            try
            {
                // The join compares cbendpid and cbendpcode with COLLATE
                // SQL_Latin1_General_CP1_CI_AS on both sides, so the two tables' values are
                // compared under one case-insensitive collation. CPrefix is cast to the same
                // collation in the select list.
                string Qur = @"select b.CBENDPCODE, b.CBENDPID, CDESCRIPTION , CPrefix COLLATE SQL_Latin1_General_CP1_CI_AS as CPrefix, b.NMAXLINE, b.NSTARTNO, b.NORIGSTART, bh.NPRODUCTCODE ,bh.nexchangemargin, bh.NCMACCOUNT from VW_BEN_MASTER b 
                             inner join mbroking.dbo.cltbendpmst bh on b.cbendpid COLLATE SQL_Latin1_General_CP1_CI_AS=bh.cbendpid COLLATE SQL_Latin1_General_CP1_CI_AS and b.CBENDPCODE COLLATE SQL_Latin1_General_CP1_CI_AS=bh.cbendpcode COLLATE SQL_Latin1_General_CP1_CI_AS
                             WHERE b.CBENDPID = '" + EscapeSql(benDppId) + "' AND b.CBENDPCODE='" + EscapeSql(benDpcode) + "'";
                DataTable dtBenMaster = objtransaction.ExecSql(Qur);

                // With a null or empty table, sproc keeps the freshly created GetBenMaster with
                // its default property values.
                if (dtBenMaster != null && dtBenMaster.Rows.Count > 0)
                {
                    // Each optional column is checked with Columns.Contains before it is read, and
                    // missing columns fall back to "" or 0. The lower-case names used to read
                    // values match the upper-case selected names through DataTable's
                    // case-insensitive lookup. When several rows match, only the first one is
                    // kept.
                    sproc = dtBenMaster.AsEnumerable().Select(row => new Model.GetBenMaster()
                    {
                        CBENDPCODE = bllBase.String(row[@"cbendpcode"], true),
                        CBENDPID = bllBase.String(row[@"cbendpid"], true),
                        CDESCRIPTION = dtBenMaster.Columns.Contains("CDESCRIPTION") ? bllBase.String(row[@"cdescription"], true) : "",
                        CPREFIX = dtBenMaster.Columns.Contains("CPREFIX") ? bllBase.String(row[@"cprefix"], true) : "",
                        NMAXLINE = dtBenMaster.Columns.Contains("NMAXLINE") ? bllBase.Int32(row[@"nmaxline"]) : 0,
                        NSTARTNO = dtBenMaster.Columns.Contains("NSTARTNO") ? bllBase.Double(row[@"nstartno"]) : 0,
                        NORIGSTART = dtBenMaster.Columns.Contains("NORIGSTART") ? bllBase.Int32(row[@"norigstart"]) : 0,
                        NPRODUCTCODE = dtBenMaster.Columns.Contains("NPRODUCTCODE") ? bllBase.Int32(row[@"NPRODUCTCODE"]) : 0,
                        nexchangemargin = dtBenMaster.Columns.Contains("nexchangemargin") ? bllBase.Int32(row[@"nexchangemargin"]) : 0,
                        NCMACCOUNT = dtBenMaster.Columns.Contains("NCMACCOUNT") ? bllBase.Int32(row[@"NCMACCOUNT"]) : 0
                    }).FirstOrDefault();
                }

                return sproc;
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception that carries only the message. The original
                // exception type and stack trace are not attached.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Reads the address lines and zone code and name for one zonal code. It returns an empty
        /// modZonalMaster when the code has no row, and null only when IsDisposable is set.
        /// </summary>
        public Model.modZonalMaster GetZonaDetails(string zonalcode)
        {
            DAL.daTransactions objtransaction = new DAL.daTransactions();
            if (this.IsDisposable) return null;
            this.GetConn(1);

            this.GetTransactionConnection();

            modZonalMaster objtransaction1 = new modZonalMaster();
            try
            {
                // Unlike the Mbroking.dbo-qualified names elsewhere, ZONELOCATION is unqualified
                // here, so it resolves against the connection's current database.
                string Qur = @"SELECT CADDRESS1, CADDRESS2, CADDRESS3, CZOCODE, CZONAME FROM ZONELOCATION where CZONALCODE='" + EscapeSql(zonalcode) + "'";
                    
                DataTable dtZonal = objtransaction.ExecSql(Qur);

                if (dtZonal != null && dtZonal.Rows.Count > 0)
                {
                    // Only the first matching row is mapped. Columns missing from the result
                    // default to "".
                    objtransaction1 = dtZonal.AsEnumerable().Select(row => new Model.modZonalMaster()
                    {
                        CADDRESS1 = dtZonal.Columns.Contains("CADDRESS1") ? bllBase.String(row[@"CADDRESS1"], true) : "",
                        CADDRESS2 = dtZonal.Columns.Contains("CADDRESS2") ? bllBase.String(row[@"CADDRESS2"], true) : "",
                        CADDRESS3 = dtZonal.Columns.Contains("CADDRESS3") ? bllBase.String(row[@"CADDRESS3"], true) : "",
                        CZOCODE = dtZonal.Columns.Contains("CZOCODE") ? bllBase.String(row[@"CZOCODE"], true) : "",
                        CZONAME = dtZonal.Columns.Contains("CZONAME") ? bllBase.String(row[@"CZONAME"], true) : "",
                    }).FirstOrDefault();
                }
                return objtransaction1;
            }
            catch (Exception ex)
            {
                // As in Getben_benMasterDetails, any failure is rethrown as a plain Exception with
                // only the original message.
                throw new Exception(ex.Message);
            }
        }
    }
}
