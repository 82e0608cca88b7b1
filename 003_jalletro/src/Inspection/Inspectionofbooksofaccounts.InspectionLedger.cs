/*
 * Builds one Oracle UNION ALL query over posted movements, detail movement rows and opening
 * balances, runs it on the session's open connection, and returns the rows sorted by date and row
 * key. Client selection comes in either as a ready SQL predicate or as a single client code; the
 * predicate wins when both are set. tnVirtualLedger decides whether client movements are reported
 * under the client itself or under its parent code. After the fill, single-account rows have their
 * NUMERO rewritten through InspBilanceconv. Any failure closes the connection, logs the statement
 * and returns null with the reason in gcErrormessage.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;

namespace Inspection
{
    /// <summary>
    /// Summary description for Inspectionofbooksofaccounts
    /// </summary>
    public partial class Inspectionofbooksofaccounts
    {
        /// <summary>
        ///Restituisce i movimenti contabili suddivisi per conto
        /// </summary>
        /// <param name="loLdcommon">Oggetto Ldcommon</param>
        /// <returns></returns>
        public DataTable getInspectionledger(Ldcommon.ldclasslibrary loLdcommon, DateTime tdStartDate, DateTime tdEndDate, string tcClientCode, string tcClientcodefilter, string tcProductfilter, int tnVirtualLedger)
        {
            // lnLinecounter serves first as the row index of the rewrite loop and, in the catch
            // block, as the line number parsed from the stack trace.
            int lnLinecounter = 0; 
            string lcSqlPre = string.Empty;
            string lcSql = string.Empty;
            string lcSqlwithclient = string.Empty;
            string lcSqlVirtualled = string.Empty;
            string lcAccount = string.Empty;
            DataTable loDataL = new DataTable();

            try
            {

                //----------------------
                // Open connection
                //----------------------
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // The caller must open gcConn beforehand; here the connection is left as it is
                    // and null tells the caller to read gcErrormessage.
                    loLdcommon.gcErrormessage = @"La connessione non è aperta...Impossibile proseguire.";
                    return null;
                }
                else
                {
                  // On a 64-bit operating system a 32-bit process is refused: the message is set,
                  // the connection closed and null returned. On a 32-bit system, or in a 64-bit
                  // process, the code continues.
                  switch ( Environment.Is64BitOperatingSystem )
                  {
                      	case true:
	                    if (!Environment.Is64BitProcess)
	                    {	loLdcommon.gcErrormessage = "Connessione su server a 64Bit senza account localhost (compact/ayuda/bri) non alzato";
	                    	if (loLdcommon.gcConn.State == ConnectionState.Open)
	                    	{    
	                    		loLdcommon.gcConn.Close();
	                    	}
	                    	return null;
	                    } // process - 32bit wow
                        break;
                        default:
                        break; // osversion
                  }

                    // lcSqlPre restricts the movement and detail branches. A non-blank predicate
                    // has its "mov." prefixes switched to "cco.", while a bare client code has its
                    // quotes doubled (AB'1 becomes 'AB''1'). With both blank, no client
                    // restriction is added.
                    if (!string.IsNullOrWhiteSpace(tcClientcodefilter))
                        lcSqlPre = @" and mov.MOV_CLICOD=cco.CONFCA_CODICE and " + tcClientcodefilter.Replace(@"mov.", @"cco.") + "\r\n";
                    else if (!string.IsNullOrWhiteSpace(tcClientCode))
                        lcSqlPre = @" and mov.MOV_CLICOD=cco.CONFCA_CODICE and mov.MOV_CLICOD='" + tcClientCode.Replace("'", "''") + "' \r\n";

                    // The same choice for the branches that join GAGEOCLI as clico, where a single
                    // code is matched against clico.CLICOD.
                    if (!string.IsNullOrWhiteSpace(tcClientcodefilter))
                        lcSqlwithclient = "and " + tcClientcodefilter.Replace(@"mov.", @"clico.") + "\r\n";
                    else if (!string.IsNullOrWhiteSpace(tcClientCode))
                        lcSqlwithclient = "and clico.CLICOD='" + tcClientCode.Replace("'", "''") + "' \r\n";

                    // For the virtual-ledger branches a single code is matched against CLI_PARENT,
                    // so giving a parent's code brings in the movements of every account under it.
                    if (!string.IsNullOrWhiteSpace(tcClientcodefilter))
                        lcSqlVirtualled = "and " + tcClientcodefilter.Replace(@"mov.", @"clivir.") + "\r\n";
                    else if (!string.IsNullOrWhiteSpace(tcClientCode))
                        lcSqlVirtualled = "and clivir.CLI_PARENT='" + tcClientCode.Replace("'", "''") + "' \r\n";

                    // Movimenti del periodo
                    lcSql = @"select 
mov.MOV_DATE as DATA,";
                    // Every UNION ALL branch must return the same thirteen columns in the same
                    // order, from DATA through POSPROGR. ORDER BY 1, 2 at the end sorts by
                    // position, on DATA then NUMERORIGA.
                    lcSql += "mov.MOV_CODE || mov.MOV_NUM as NUMERORIGA," + "\r\n";
                    lcSql += "mov.MOV_NUM as NUMERO," + "\r\n";
                    lcSql += "mov.MOV_DESCR as DESCRIZIONE," + "\r\n";
                    // '+' maps to 1 and '-' to 0; any other value goes through to_number, so text
                    // that is not numeric raises an Oracle error, which ends in the catch block.
                    lcSql += "case mov.MOV_FLAG_DRCR when '+' then 1 when '-' then 0 else to_number(mov.MOV_FLAG_DRCR) end as FLAG_ACCREDITODEBITO," + "\r\n";
                    // S, Y and YES become 'Y'; anything else, null included, becomes 'N'.
                    lcSql += "case when mov.MOV_FLAG_STO IN('S','Y','YES') THEN 'Y' ELSE 'N' END as FLAG_STORNO," + "\r\n";
                    lcSql += "mov.MOV_VALPOS ," + "\r\n";
                    // FLAG_MONOCONTO is 1 only when MOV_FLAG_MASVAL is empty. It is never null,
                    // which the Convert.ToInt32 in the rewrite loop relies on.
                    lcSql += "case when mov.MOV_FLAG_MASVAL IS NULL OR LENGTH(mov.MOV_FLAG_MASVAL)=0 THEN 1 ELSE 0 END as FLAG_MONOCONTO," +  "\r\n";
                    lcSql += "mov.MOV_CLICOD as MOV_CLICOD," + "\r\n";
                    // A null section is looked up from gamof's mof_gr1 for the account, which must
                    // match at most one row, because Oracle rejects a scalar subquery returning
                    // more. Section 1 gives 'Conto Economico' and any other value 'Stato
                    // Patrimoniale'.
                    lcSql += "to_char(cco.confca_descr) as conf_descr, case when mov.mov_sezbil is null then  (select mof_gr1 from gamof where mov.mov_conto=mof_conto) else (case when mov.mov_sezbil=1 then 'Conto Economico' else 'Stato Patrimoniale' end) end as SEZIONE," + "\r\n";
                    // An account without a dot is zero-padded to six characters and prefixed with
                    // the client code, so client C01 and account 123 give C01000123. Oracle's ||
                    // treats a null client as empty, so the same account with no client gives
                    // 000123.
                    lcSql += @"case when instr(mov.mov_conto,'.')=0 THEN nvl(mov.mov_clicod || lpad(mov.mov_conto, 6, '0'), mov.mov_conto) else nvl(mov.mov_clicod || mov.mov_conto, mov.mov_conto) end as CONTO," + "\r\n";
                    // POSPROGR takes the first non-null of MOV_FINITER, MOV_TIPANADES and
                    // MOV_TIPANADES2.
                    lcSql += "case when mov.MOV_FINITER IS NOT null THEN mov.MOV_FINITER ELSE case when mov.MOV_TIPANADES IS NOT null THEN mov.MOV_TIPANADES ELSE mov.MOV_TIPANADES2 END END as POSPROGR " + "\r\n";
                    lcSql += "from gamov mov" + "\r\n";
                    lcSql += @" ,genconfca cco,gampcf pcf,GAMOF ca,gaanadesb clico" + "\r\n";
                    // The (+) makes gaanadesb an outer join, so movements with no matching row
                    // there are kept, with the clico columns null.
                    lcSql += "WHERE MOV.MOV_CLICOD=CLICO.CLICOD(+)" + "\r\n";
                    // Both bounds are sent as yyyyMMdd text through to_date, so they carry no time
                    // of day and the BETWEEN includes both days.
                    lcSql = lcSql + @"and mov.mov_data between to_date('" + tdStartDate.ToString("yyyyMMdd") + @"','YYYYMMDD') and to_date('" + tdEndDate.ToString("yyyyMMdd") + @"','YYYYMMDD') " + "\r\n";
                    // Firm and financial year come from the session; PCF_TIPCF='G' is applied in
                    // every branch that reads gampcf for movements.
                    lcSql = lcSql + @"AND PCF.PCF_FIRM='" + loLdcommon.gcFirmnumber + @"' AND PCF.PCF_ESFIN=" + loLdcommon.gnFinancialyear + @" AND PCF.PCF_TIPCF='G' " + "\r\n";
                    // Product Ledger filter for product-ledger only extraction    
                    lcSql += "and " + tcProductfilter + lcSqlPre;

                    // Movimenti dei clienti anagrafici - dare
                    lcSql += "union all" +  "\r\n";
                    // NUMERO here is the account's mof_tipcf rather than the movement number. The
                    // inner join on GAGEOCLI keeps only movements whose client exists there.
                    lcSql += @"select mov.MOV_DATE as DATA,
mov.MOV_CODE || mov.MOV_NUM AS NUMERORIGA,
(select mof_tipcf from gamof where mov.mov_conto=mof_conto) as NUMERO,
mov.MOV_DESCR as DESCRIZIONE,
case mov.MOV_FLAG_DRCR when '+' then 1 when '-' then 0 else to_number(mov.MOV_FLAG_DRCR) end as FLAG_ACCREDITODEBITO,
case when mov.MOV_FLAG_STO IN('S','Y','YES') THEN 'Y' ELSE 'N' END as FLAG_STORNO,
mov.MOV_VALPOS ,
case when mov.MOV_FLAG_MASVAL is null or length(mov.MOV_FLAG_MASVAL)=0 THEN 1 ELSE 0 END as FLAG_MONOCONTO,
clico.CLICOD as MOV_CLICOD,
to_char(cco.confca_descr) as conf_descr, CASE WHEN mov.mov_sezbil is null then  (select mof_gr1 from gamof where mov.mov_conto=mof_conto) else (case when mov.mov_sezbil =1 then 'Conto Economico' else 'Stato Patrimoniale' end) end as SEZIONE,
case when instr(mov.mov_conto,'.')=0 THEN nvl(mov.mov_clicod || lpad(mov.mov_conto, 6, '0'), mov.mov_conto) else nvl(mov.mov_clicod || mov.mov_conto, mov.mov_conto) end as CONTO,
case when mov.MOV_FINITER IS NOT null THEN mov.MOV_FINITER ELSE mov.MOV_TIPANADES END as POSPROGR
FROM GAMOV MOV, GAGEOCLI clico, GAMOF ca, GENCONFCA CCO, GAMPCF PCF
WHERE MOV.MOV_CLICOD=CLICO.CLICOD
";
                    lcSql = lcSql + @"and mov.mov_data between to_date('" + tdStartDate.ToString("yyyyMMdd") + @"','YYYYMMDD') and to_date('" + tdEndDate.ToString("yyyyMMdd") + @"','YYYYMMDD') " + "\r\n";
                    lcSql = lcSql + @"AND PCF.PCF_FIRM='" + loLdcommon.gcFirmnumber + @"' " + "\r\n";
                    // CLI_PARENT IS NULL keeps clients that have no parent, leaving accounts with
                    // a parent to the virtual-ledger branches.
                    lcSql += "AND CLICO.CLI_PARENT IS NULL" + "\r\n";
                    // tnVirtualLedger is written in as a literal, so with 0 this reads "AND 0=0"
                    // and the branch runs. With 1 it reads "AND 1=0" and returns nothing, and any
                    // other value switches off both client and virtual branches.
                    lcSql = lcSql + "AND " + tnVirtualLedger + "=0 " + "\r\n";
                    lcSql += lcSqlwithclient;
                    // The client rows are split into a '+' branch and a '-' branch, so client rows
                    // with any other sign flag never appear.
                    lcSql += "and mov.MOV_FLAG_DRCR='+'" + "\r\n";

                    // Movimenti dei clienti anagrafici - avere
                    lcSql += "union all" +  "\r\n";
                    lcSql += @"select mov.MOV_DATE as DATA,
mov.MOV_CODE || mov.MOV_NUM AS NUMERORIGA,
(select mof_tipcf from gamof where mov.mov_conto=mof_conto) as NUMERO,
mov.MOV_DESCR as DESCRIZIONE,
case mov.MOV_FLAG_DRCR when '+' then 1 when '-' then 0 else to_number(mov.MOV_FLAG_DRCR) end as FLAG_ACCREDITODEBITO,
case when mov.MOV_FLAG_STO IN('S','Y','YES') THEN 'Y' ELSE 'N' END as FLAG_STORNO,
mov.MOV_VALPOS ,
case when mov.MOV_FLAG_MASVAL is null or length(mov.MOV_FLAG_MASVAL)=0 THEN 1 ELSE 0 END as FLAG_MONOCONTO,
clico.CLICOD as MOV_CLICOD,
to_char(cco.confca_descr) as conf_descr, CASE WHEN mov.mov_sezbil is null then  (select mof_gr1 from gamof where mov.mov_conto=mof_conto) else (case when mov.mov_sezbil =1 then 'Conto Economico' else 'Stato Patrimoniale' end) end as SEZIONE,
case when instr(mov.mov_conto,'.')=0 THEN nvl(mov.mov_clicod || lpad(mov.mov_conto, 6, '0'), mov.mov_conto) else nvl(mov.mov_clicod || mov.mov_conto, mov.mov_conto) end as CONTO,
case when mov.MOV_FINITER IS NOT null THEN mov.MOV_FINITER ELSE mov.MOV_TIPANADES END as POSPROGR
FROM GAMOV MOV, GAGEOCLI clico, GAMOF ca, GENCONFCA CCO, GAMPCF PCF
WHERE MOV.MOV_CLICOD=CLICO.CLICOD
";
                    lcSql = lcSql + @"and mov.mov_data between to_date('" + tdStartDate.ToString("yyyyMMdd") + @"','YYYYMMDD') and to_date('" + tdEndDate.ToString("yyyyMMdd") + @"','YYYYMMDD') " + "\r\n";
                    lcSql = lcSql + @"AND PCF.PCF_FIRM='" + loLdcommon.gcFirmnumber + @"' " + "\r\n";
                    lcSql += "AND CLICO.CLI_PARENT IS NULL" + "\r\n";
                    lcSql = lcSql + "AND " + tnVirtualLedger + "=0 " + "\r\n";
                    lcSql += lcSqlwithclient;
                    lcSql += "and mov.MOV_FLAG_DRCR='-'" + "\r\n";

                    // Virtual ledger account - dare
                    lcSql += "union all" +  "\r\n";
                    // Movements of accounts that have a parent are joined on CLI_CODE but reported
                    // under CLI_PARENT, both in MOV_CLICOD and as the CONTO prefix, so they roll
                    // up under the parent.
                    lcSql += @"select mov.MOV_DATE as DATA,
mov.MOV_CODE || mov.MOV_NUM AS NUMERORIGA,
(select mof_tipcf from gamof where mov.mov_conto=mof_conto) as NUMERO,
mov.MOV_DESCR as DESCRIZIONE,
case mov.MOV_FLAG_DRCR when '+' then 1 when '-' then 0 else to_number(mov.MOV_FLAG_DRCR) end as FLAG_ACCREDITODEBITO,
case when mov.MOV_FLAG_STO IN('S','Y','YES') THEN 'Y' ELSE 'N' END as FLAG_STORNO,
mov.MOV_VALPOS ,
case when mov.MOV_FLAG_MASVAL is null or length(mov.MOV_FLAG_MASVAL)=0 THEN 1 ELSE 0 END as FLAG_MONOCONTO,
CLIVIR.CLI_PARENT as MOV_CLICOD,
to_char(cco.confca_descr) as conf_descr, CASE WHEN mov.mov_sezbil is null then  (select mof_gr1 from gamof where mov.mov_conto=mof_conto) else (case when mov.mov_sezbil =1 then 'Conto Economico' else 'Stato Patrimoniale' end) end as SEZIONE,
case when instr(mov.mov_conto,'.')=0 THEN nvl(CLIVIR.CLI_PARENT || lpad(mov.mov_conto, 6, '0'), mov.mov_conto) else nvl(CLIVIR.CLI_PARENT || mov.mov_conto, mov.mov_conto) end as CONTO,
case when mov.MOV_FINITER IS NOT null THEN mov.MOV_FINITER ELSE mov.MOV_TIPANADES2 END as POSPROGR
FROM GAMOV MOV, GAGEOCLI CLIVIR, GAMOF ca, GENCONFCA CCO, GAMPCF PCF
WHERE MOV.MOV_CLICOD=CLIVIR.CLI_CODE
";
                    lcSql = lcSql + @"and mov.mov_data between to_date('" + tdStartDate.ToString("yyyyMMdd") + @"','YYYYMMDD') and to_date('" + tdEndDate.ToString("yyyyMMdd") + @"','YYYYMMDD') " + "\r\n";
                    lcSql = lcSql + @"AND PCF.PCF_FIRM='" + loLdcommon.gcFirmnumber + @"' " + "\r\n";
                    lcSql += "AND CLIVIR.CLI_PARENT IS NOT NULL" + "\r\n";
                    // Active only when tnVirtualLedger is 1, the opposite of the client branches
                    // above.
                    lcSql = lcSql + "AND " + tnVirtualLedger + "=1 " + "\r\n";
                    lcSql += lcSqlVirtualled;
                    lcSql += "and mov.MOV_FLAG_DRCR='+'" + "\r\n";

                    // Virtual ledger account - avere
                    lcSql += "union all" +  "\r\n";
                    lcSql += @"select mov.MOV_DATE as DATA,
mov.MOV_CODE || mov.MOV_NUM AS NUMERORIGA,
(select mof_tipcf from gamof where mov.mov_conto=mof_conto) as NUMERO,
mov.MOV_DESCR as DESCRIZIONE,
case mov.MOV_FLAG_DRCR when '+' then 1 when '-' then 0 else to_number(mov.MOV_FLAG_DRCR) end as FLAG_ACCREDITODEBITO,
case when mov.MOV_FLAG_STO IN('S','Y','YES') THEN 'Y' ELSE 'N' END as FLAG_STORNO,
mov.MOV_VALPOS ,
case when mov.MOV_FLAG_MASVAL is null or length(mov.MOV_FLAG_MASVAL)=0 THEN 1 ELSE 0 END as FLAG_MONOCONTO,
CLIVIR.CLI_PARENT as MOV_CLICOD,
to_char(cco.confca_descr) as conf_descr, CASE WHEN mov.mov_sezbil is null then  (select mof_gr1 from gamof where mov.mov_conto=mof_conto) else (case when mov.mov_sezbil =1 then 'Conto Economico' else 'Stato Patrimoniale' end) end as SEZIONE,
case when instr(mov.mov_conto,'.')=0 THEN nvl(CLIVIR.CLI_PARENT || lpad(mov.mov_conto, 6, '0'), mov.mov_conto) else nvl(CLIVIR.CLI_PARENT || mov.mov_conto, mov.mov_conto) end as CONTO,
case when mov.MOV_FINITER IS NOT null THEN mov.MOV_FINITER ELSE mov.MOV_TIPANADES2 END as POSPROGR
FROM GAMOV MOV, GAGEOCLI CLIVIR, GAMOF ca, GENCONFCA CCO, GAMPCF PCF
WHERE MOV.MOV_CLICOD=CLIVIR.CLI_CODE
";
                    lcSql = lcSql + @"and mov.mov_data between to_date('" + tdStartDate.ToString("yyyyMMdd") + @"','YYYYMMDD') and to_date('" + tdEndDate.ToString("yyyyMMdd") + @"','YYYYMMDD') " + "\r\n";
                    lcSql = lcSql + @"AND PCF.PCF_FIRM='" + loLdcommon.gcFirmnumber + @"' " + "\r\n";
                    lcSql += "AND CLIVIR.CLI_PARENT IS NOT NULL" + "\r\n";
                    lcSql = lcSql + "AND " + tnVirtualLedger + "=1 " + "\r\n";
                    lcSql += lcSqlVirtualled;
                    lcSql += "and mov.MOV_FLAG_DRCR='-'" + "\r\n";

                    // Riporto dei movimenti precedenti la data iniziale
                    lcSql += "union all" +  "\r\n";
                    // Movements before the start date are stamped with the start date as DATA.
                    // They therefore sort at the opening of the period instead of on their own
                    // days.
                    lcSql = lcSql + @"select to_date('" + tdStartDate.ToString("yyyyMMdd") + @"','YYYYMMDD') as DATA," + "\r\n";
                    lcSql += @"mov.MOV_CODE || mov.MOV_NUM as NUMERORIGA,
mov.MOV_NUM as NUMERO,
mov.MOV_DESCR as DESCRIZIONE,
case mov.MOV_FLAG_DRCR when '+' then 1 when '-' then 0 else to_number(mov.MOV_FLAG_DRCR) end as FLAG_ACCREDITODEBITO,
case when mov.MOV_FLAG_STO IN('S','Y','YES') THEN 'Y' ELSE 'N' END as FLAG_STORNO,
mov.MOV_VALPOS ,
case when mov.MOV_FLAG_MASVAL IS NULL OR LENGTH(mov.MOV_FLAG_MASVAL)=0 THEN 1 ELSE 0 END as FLAG_MONOCONTO,
mov.MOV_CLICOD as MOV_CLICOD,
to_char(cco.confca_descr) as conf_descr, case when mov.mov_sezbil is null then  (select mof_gr1 from gamof where mov.mov_conto=mof_conto) else (case when mov.mov_sezbil=1 then 'Conto Economico' else 'Stato Patrimoniale' end) end as SEZIONE,
case when instr(mov.mov_conto,'.')=0 THEN nvl(mov.mov_clicod || lpad(mov.mov_conto, 6, '0'), mov.mov_conto) else nvl(mov.mov_clicod || mov.mov_conto, mov.mov_conto) end as CONTO,
case when mov.MOV_FINITER IS NOT null THEN mov.MOV_FINITER ELSE case when mov.MOV_TIPANADES IS NOT null THEN mov.MOV_TIPANADES ELSE mov.MOV_TIPANADES2 END END as POSPROGR
from gamov mov ,genconfca cco,gampcf pcf,GAMOF ca,gaanadesb clico
WHERE MOV.MOV_CLICOD=CLICO.CLICOD(+)
";
                    // Only an upper bound is set here; how far back rows reach depends on the
                    // financial year and product filters that follow.
                    lcSql = lcSql + @"and mov.mov_data < to_date('" + tdStartDate.ToString("yyyyMMdd") + @"','YYYYMMDD') " + "\r\n";
                    lcSql = lcSql + @"AND PCF.PCF_FIRM='" + loLdcommon.gcFirmnumber + @"' AND PCF.PCF_ESFIN=" + loLdcommon.gnFinancialyear + @" AND PCF.PCF_TIPCF='G' " + "\r\n";
                    lcSql += "and " + tcProductfilter + lcSqlPre;

                    // Righe di dettaglio del periodo
                    lcSql += "union all" +  "\r\n";
                    // The detail table GAMOVB is read with the same column shape as GAMOV, so its
                    // rows merge into the same sorted list.
                    lcSql += @"select movb.MOV_DATE as DATA,
movb.MOV_CODE || movb.MOV_NUM as NUMERORIGA,
movb.MOV_NUM as NUMERO,
movb.MOV_DESCR as DESCRIZIONE,
case movb.MOV_FLAG_DRCR when '+' then 1 when '-' then 0 else to_number(movb.MOV_FLAG_DRCR) end as FLAG_ACCREDITODEBITO,
case when movb.MOV_FLAG_STO IN('S','Y','YES') THEN 'Y' ELSE 'N' END as FLAG_STORNO,
movb.MOV_VALPOS ,
case when movb.MOV_FLAG_MASVAL IS NULL OR LENGTH(movb.MOV_FLAG_MASVAL)=0 THEN 1 ELSE 0 END as FLAG_MONOCONTO,
movb.MOV_CLICOD as MOV_CLICOD,
to_char(cco.confca_descr) as conf_descr, case when movb.mov_sezbil is null then  (select mof_gr1 from gamof where movb.mov_conto=mof_conto) else (case when movb.mov_sezbil=1 then 'Conto Economico' else 'Stato Patrimoniale' end) end as SEZIONE,
case when instr(movb.mov_conto,'.')=0 THEN nvl(movb.mov_clicod || lpad(movb.mov_conto, 6, '0'), movb.mov_conto) else nvl(movb.mov_clicod || movb.mov_conto, movb.mov_conto) end as CONTO,
case when movb.MOV_FINITER IS NOT null THEN movb.MOV_FINITER ELSE case when movb.MOV_TIPANADES IS NOT null THEN movb.MOV_TIPANADES ELSE movb.MOV_TIPANADES2 END END as POSPROGR
from GAMOVB movb ,genconfca cco,gampcf pcf,GAMOF ca,gaanadesb clico
WHERE MOVB.MOV_CLICOD=CLICO.CLICOD(+)
";
                    lcSql = lcSql + @"and movb.mov_data between to_date('" + tdStartDate.ToString("yyyyMMdd") + @"','YYYYMMDD') and to_date('" + tdEndDate.ToString("yyyyMMdd") + @"','YYYYMMDD') " + "\r\n";
                    // The firm is also matched between GAMOVB and gampcf, which the movement
                    // branches do not do.
                    lcSql = lcSql + @"AND PCF.PCF_FIRM='" + loLdcommon.gcFirmnumber + @"' AND MOVB.MOV_FIRM=PCF.PCF_FIRM" + "\r\n";
                    // The product predicate is appended verbatim after "and", exactly as in the
                    // movement branches, and is expected to name columns that exist in this
                    // branch.
                    lcSql = lcSql + @"AND PCF.PCF_ESFIN=" + loLdcommon.gnFinancialyear + @" AND PCF.PCF_TIPCF='G' " + "\r\n" + "and " + tcProductfilter;
                    lcSql += "\r\n";
                    // lcSqlPre is reused with "mov." switched to "movb." so the client restriction
                    // applies to the detail rows.
                    lcSql += lcSqlPre.Replace(@"mov.", @"movb.");

                    // Riporto delle righe di dettaglio precedenti la data iniziale
                    lcSql += "union all" +  "\r\n";
                    lcSql = lcSql + @"select to_date('" + tdStartDate.ToString("yyyyMMdd") + @"','YYYYMMDD') as DATA," + "\r\n";
                    lcSql += @"movb.MOV_CODE || movb.MOV_NUM as NUMERORIGA,
movb.MOV_NUM as NUMERO,
movb.MOV_DESCR as DESCRIZIONE,
case movb.MOV_FLAG_DRCR when '+' then 1 when '-' then 0 else to_number(movb.MOV_FLAG_DRCR) end as FLAG_ACCREDITODEBITO,
case when movb.MOV_FLAG_STO IN('S','Y','YES') THEN 'Y' ELSE 'N' END as FLAG_STORNO,
movb.MOV_VALPOS ,
case when movb.MOV_FLAG_MASVAL IS NULL OR LENGTH(movb.MOV_FLAG_MASVAL)=0 THEN 1 ELSE 0 END as FLAG_MONOCONTO,
movb.MOV_CLICOD as MOV_CLICOD,
to_char(cco.confca_descr) as conf_descr, case when movb.mov_sezbil is null then  (select mof_gr1 from gamof where movb.mov_conto=mof_conto) else (case when movb.mov_sezbil=1 then 'Conto Economico' else 'Stato Patrimoniale' end) end as SEZIONE,
case when instr(movb.mov_conto,'.')=0 THEN nvl(movb.mov_clicod || lpad(movb.mov_conto, 6, '0'), movb.mov_conto) else nvl(movb.mov_clicod || movb.mov_conto, movb.mov_conto) end as CONTO,
case when movb.MOV_FINITER IS NOT null THEN movb.MOV_FINITER ELSE case when movb.MOV_TIPANADES IS NOT null THEN movb.MOV_TIPANADES ELSE movb.MOV_TIPANADES2 END END as POSPROGR
from GAMOVB movb ,genconfca cco,gampcf pcf,GAMOF ca,gaanadesb clico
WHERE MOVB.MOV_CLICOD=CLICO.CLICOD(+)
";
                    lcSql = lcSql + @"and movb.mov_data < to_date('" + tdStartDate.ToString("yyyyMMdd") + @"','YYYYMMDD') " + "\r\n";
                    lcSql = lcSql + @"AND PCF.PCF_FIRM='" + loLdcommon.gcFirmnumber + @"' " + "\r\n";
                    // The financial year is taken from MOVB.MOV_ESFIN here, while the period
                    // branch filters on PCF.PCF_ESFIN.
                    lcSql = lcSql + @" AND MOVB.MOV_ESFIN=" + loLdcommon.gnFinancialyear + @" AND PCF.PCF_TIPCF='G' " + "\r\n" + "and " + tcProductfilter;
                    lcSql += lcSqlPre.Replace(@"mov.", @"movb.");

                    // Saldi di apertura dei conti
                    lcSql += "union all" +  "\r\n";
                    // Opening balances become single rows dated PCF_DATAAPE. A balance of -250
                    // gives flag 0 and MOV_VALPOS 250, and 0 or more gives flag 1.
                    lcSql += @"select pcf.PCF_DATAAPE as DATA,
'SALDO' as NUMERORIGA,
pcf.PCF_CONTO as NUMERO,
'Saldo di apertura' as DESCRIZIONE,
case when pcf.PCF_SALDO >= 0 THEN 1 ELSE 0 END as FLAG_ACCREDITODEBITO,
'N' as FLAG_STORNO,
abs(pcf.PCF_SALDO) as MOV_VALPOS,
1 as FLAG_MONOCONTO,
null as MOV_CLICOD,
to_char(cco.confca_descr) as conf_descr, ca.mof_gr1 as SEZIONE,
pcf.PCF_CONTO as CONTO,
null as POSPROGR
from gampcf pcf, GAMOF ca, genconfca cco
WHERE pcf.PCF_CONTO=ca.MOF_CONTO(+)
";
                    lcSql = lcSql + @"AND PCF.PCF_FIRM='" + loLdcommon.gcFirmnumber + @"' " + "\r\n";
                    lcSql += "AND PCF.PCF_TIPCF='G'" + "\r\n";
                    // Accounts with a zero balance add no row.
                    lcSql += "AND pcf.PCF_SALDO <> 0" + "\r\n";
                    // The (+) on both genconfca conditions keeps accounts that have no
                    // description, with conf_descr null.
                    lcSql = lcSql + @"AND CCO.CONFCA_FIRM(+)='" + loLdcommon.gcFirmnumber + @"' " + "\r\n";
                    lcSql += "AND CCO.CONFCA_CODICE(+)=pcf.PCF_CONTO" + "\r\n";
                    // Sorting by position means any column reordering in the branches changes the
                    // sort keys.
                    lcSql += "order by 1, 2" + "\r\n";
                }

                // The adapter is stored on the session object, replacing any adapter a previous
                // call left there.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDataL);

                lcAccount = string.Empty;
                // Rows with FLAG_MONOCONTO 1, which always includes every opening-balance row, get
                // NUMERO replaced by the value InspBilanceconv returns. Convert.ToString turns a
                // null NUMERO into an empty string before the call.
                for (lnLinecounter = 0; lnLinecounter <= loDataL.Rows.Count - 1; lnLinecounter++)
                {
                    if (Convert.ToInt32(loDataL.Rows[lnLinecounter]["FLAG_MONOCONTO"]) == 1)
                    {
                        lcAccount = InspBilanceconv(Convert.ToString(loDataL.Rows[lnLinecounter]["NUMERO"]), 1, loLdcommon);
                        loDataL.Rows[lnLinecounter]["NUMERO"] = lcAccount;
                    }
                }
                // AcceptChanges marks the rewritten rows unchanged, so the table no longer reports
                // the NUMERO replacements as pending edits.
                loDataL.AcceptChanges();
                // On success the message holds the row count, for example "Trovati 42".
                loLdcommon.gcErrormessage = "Trovati " + loDataL.Rows.Count.ToString();
                return loDataL;            
            }
            catch (Exception excp)
            {
                // The line number starts at 0 and is filled only when the stack trace has a frame
                // matching the ldlibrary path after its first character. The number is then taken
                // from the digits that directly follow the first " line " text.
                lnLinecounter = 0;
                if (Regex.IsMatch(excp.StackTrace, @"(..\\..\\ldlibrary.*?)"))
                    if (Regex.Match(excp.StackTrace, @"(..\\..\\ldlibrary.*?)").Index > 0)
                    {
                        int.TryParse(Regex.Match(excp.StackTrace.Substring(excp.StackTrace.IndexOf(" line ", 0) + 6), @"^\d+").Value, out lnLinecounter);
                    }
                // The message gives the exception text, this method's own name as read through
                // reflection, and the parsed line number, which stays 0 when nothing was found.
                loLdcommon.gcErrormessage = "SQL generico: " + excp.Message  + Environment.NewLine + " - Metodo chiamante " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - line " + lnLinecounter;
                // The connection is closed on any failure, so the next call fails at the open
                // check until the caller reopens it.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {    
                    loLdcommon.gcConn.Close();
                }
                // The log entry carries the firm, the user id joined to the login address, and the
                // full SQL text built so far.
                loLdcommon.WriteToErrorLog("Error start at> " + System.Reflection.MethodBase.GetCurrentMethod().Name, excp.StackTrace, loLdcommon.gcErrormessage , loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress , lcSql );
                // Null is the only failure signal; callers read gcErrormessage for the reason.
                return null;
            }
        }
    }
}
