/*
 * Builds and runs a bonus-allocation query for one firm and scrip and returns its rows as a
 * DataTable, or null with a reason in the shared error-message field. The single method first
 * checks the caller's connection, the process bitness, the settlement master and a lock status,
 * and stops at the first failed check. For tnAngleselection 1 it can first load ratio rows from an
 * XML file into the database inside a transaction. It then assembles one SQL statement from
 * resource fragments, choosing blocks by the POA, only-POA and pool-account flags. Every exit
 * closes the caller's connection, so callers must reopen it before each call.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Data;
using Microsoft.VisualBasic;
using Oracle.ManagedDataAccess.Client;
using System.Linq;
using System.Data.Common;

namespace CorporateBenefits
{
    public partial class DividendAllocation
    {
        /// <summary>
        /// Doubles each single quote so a value can be placed between quotes inside the assembled
        /// SQL text, e.g. AB'C becomes AB''C; a null value becomes an empty string, so the
        /// concatenation below never receives null.
        /// </summary>
        private static string EscapeSqlText(string tcValue)
        {
            return (tcValue ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Returns the filled table on success, or null after setting
        /// loldclasslibrary.gcErrormessage; callers tell the cases apart only by the null result
        /// and that message. The connection loldclasslibrary.gcConn must already be open and is
        /// closed on every exit, including errors. tnStartratio and tnEndratio are spliced into the
        /// SQL as integers, always end value before start value. tnAngleselection 1 loads the XML
        /// file, and 2 moves the cut-off date back one day. tdStartdate and tdEnddate are used only
        /// by the pool-account block.
        /// </summary>
        public DataTable getBonusallocation(Ldcommon.ldclasslibrary loldclasslibrary, int tnDatasessionid, string tcExchange, string tcBooktypecode,
            int tnSettlement, string tcScripcode, int tnStartratio, int tnEndratio, DateTime tdUptodt, string tcXmlFilename, Ldcommon.ldclasslibrary loAlderia, 
            bool tlPoastock, int tnPoolaccount, DateTime tdStartdate, DateTime tdEnddate, bool tlOnlyPOA,int tnAngleselection)
        {
            // Result table filled by the data adapter at the end; it is returned only when it
            // holds at least one row.
            DataTable oDt = new DataTable();
            // Receives the rows read from the XML file; it stays empty unless tnAngleselection is
            // 1 and tlOnlyPOA is false.
            DataTable Code = new DataTable();
            // Accumulates the whole SQL text, despite its name; it is also passed to the error log
            // in the catch block, so a failure records the partly or fully built query.
            String contractno = string.Empty;
            // One command object is reused for both XML-load statements; it is not used for the
            // final query, which goes through a data adapter.
            OracleCommand cmd = loldclasslibrary.gcConn.CreateCommand();

            // Stays null unless the XML load starts a transaction; the catch block relies on that
            // null to decide whether to roll back.
            OracleTransaction trans = null;

            try
            {
                // A closed connection is rejected before anything else, and nothing is closed here
                // because it is already closed.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                     loldclasslibrary.gcErrormessage = ReadStringResource.WriteToResourceFile(1);
                     return null;
                }

                // Only a 32-bit process on a 64-bit OS is refused; on a 32-bit OS the check passes
                // and work continues.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loldclasslibrary.gcErrormessage = ReadStringResource.WriteToResourceFile(205);
                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }
                }
                // Reassigning the parameter affects everything after it: the settlement lookup,
                // the lock check and every date literal placed in the SQL. For example, a cut-off
                // of day D becomes day D minus one for selection 2 only.
                if (tnAngleselection == 2)
                {
                    tdUptodt = tdUptodt.AddDays(-1);
                }
                DataTable oSettmaster = new DataTable();
                // Looks up the settlement master for the exchange, book type, settlement and
                // cut-off date; the call reports its outcome through the shared gcErrormessage as
                // well as through the returned table.
                oSettmaster = loAlderia.getSettlementmaster(1, 10,
                    tcExchange, tcBooktypecode, tnSettlement, tdUptodt, loldclasslibrary);

                // Treats the first two characters of the message left by the settlement lookup as
                // a status code and continues only when they equal resource 21467. The lookup's
                // own message is left in place for the caller.
                if (loldclasslibrary.gcErrormessage.Substring(0,2) != ReadStringResource.WriteToResourceFile(21467))
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                // An empty settlement master is a separate failure from a failed lookup and gets
                // its own message.
                if (oSettmaster.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = ReadStringResource.WriteToResourceFile(1172145);
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                Int32 nlockstatus;

                // Asks the library for a lock status for this exchange, book type, settlement and
                // date. A zero result stops the method; this code sets no message of its own in
                // that case.
                nlockstatus = loldclasslibrary.checklockstatus(ReadStringResource.WriteToResourceFile(1172712), tcExchange,
                    tcBooktypecode, tnSettlement, ReadStringResource.WriteToResourceFile(1172737), tdUptodt,
                    false);
                if (nlockstatus.Equals(0))
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                // The XML file checks run for selection 1 even when tlOnlyPOA is true, although
                // the file is read only when tlOnlyPOA is false.
                if (tnAngleselection == 1)
                {
                    // A null or empty file name is refused before File.Exists is called, so the
                    // existence message below always has a non-null name to trim.
                    if (String.IsNullOrEmpty(tcXmlFilename))
                    {
                        loldclasslibrary.gcErrormessage = ReadStringResource.WriteToResourceFile(6427306);

                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }
                    // The failure message quotes the trimmed file name between two resource
                    // fragments.
                    if (!File.Exists(tcXmlFilename))
                    {
                        loldclasslibrary.gcErrormessage = ReadStringResource.WriteToResourceFile(6427409) +
                         tcXmlFilename.Trim() + ReadStringResource.WriteToResourceFile(443218);

                        if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;
                    }

                    if (tlOnlyPOA == false)
                    {
                        // DataTable.ReadXml loads the file's rows into Code; the three arrays
                        // below are then sized to that row count.
                        var rs_al = Code.ReadXml(tcXmlFilename);

                        // Three parallel arrays hold one element per XML row, at the same index,
                        // as array binding requires.
                        String[] Demat = new String[Code.Rows.Count];
                        String[] Folio = new String[Code.Rows.Count];
                        long[] Ratio = new long[Code.Rows.Count];

                        // The transaction is opened only after the file has been read, so a read
                        // failure leaves no transaction for the catch block to roll back.
                        trans = loldclasslibrary.gcConn.BeginTransaction();
                        cmd.Transaction = trans;

                        // Copies each row's three named columns. Convert.ToString turns a missing
                        // value into an empty string, and Convert.ToInt64 converts the ratio
                        // column to a 64-bit integer.
                        for (int i = 0; i <= Code.Rows.Count - 1; i++)
                        {
                            Demat[i] = Convert.ToString(Code.Rows[i][ReadStringResource.WriteToResourceFile(1329952)]);
                            Folio[i] = Convert.ToString(Code.Rows[i][ReadStringResource.WriteToResourceFile(1329931)]);
                            Ratio[i] = Convert.ToInt64(Code.Rows[i][ReadStringResource.WriteToResourceFile(6427460)]);
                        }

                        // First statement of the load, run once within the transaction before the
                        // bulk insert and with no parameters bound.
                        cmd.CommandText = ReadStringResource.WriteToResourceFile(6427485) +
                                                  "";

                        cmd.CommandType = CommandType.Text;
                        cmd.BindByName = true;
                        // An array-bind count of 1 makes this parameterless statement execute a
                        // single time.
                        cmd.ArrayBindCount = 1;
                        cmd.ExecuteNonQuery();

                        // Second statement, built from four fragments; it takes the three named
                        // parameters bound below.
                        cmd.CommandText = ReadStringResource.WriteToResourceFile(6427548) +
                                          ReadStringResource.WriteToResourceFile(6427611) +
                                          ReadStringResource.WriteToResourceFile(1693720) +
                                          ReadStringResource.WriteToResourceFile(6427694);
                        cmd.CommandType = CommandType.Text;
                        cmd.Transaction = trans;
                        cmd.BindByName = true;

                        // With array binding, one ExecuteNonQuery sends every XML row: the count
                        // equals the row count, and each parameter value is an array of that
                        // length. For 3 rows the statement runs with Demat[0..2], Folio[0..2] and
                        // Ratio[0..2] taken pairwise by index.
                        cmd.ArrayBindCount = Demat.Count();
                        // Clears parameters before binding so the arrays are the only parameters
                        // on the reused command.
                        cmd.Parameters.Clear();

                        // Demat values are bound as fixed-length Char with size 10.
                        OracleParameter pDemat15 = new OracleParameter(ReadStringResource.WriteToResourceFile(6404439), OracleDbType.Char, 10, ParameterDirection.Input);
                        pDemat15.Value = Demat;
                        cmd.Parameters.Add(pDemat15);

                        // Folio values use the same Char, size 10 binding as demat.
                        OracleParameter pFolio15 = new OracleParameter(ReadStringResource.WriteToResourceFile(6404452), OracleDbType.Char, 10, ParameterDirection.Input);
                        pFolio15.Value = Folio;
                        cmd.Parameters.Add(pFolio15);

                        // The ratio is bound as OracleDbType.Int64 from an array of Int64 values.
                        OracleParameter pAllotratio = new OracleParameter(ReadStringResource.WriteToResourceFile(6404469), OracleDbType.Int64, 14, ParameterDirection.Input);
                        pAllotratio.Value = Ratio;
                        cmd.Parameters.Add(pAllotratio);

                        int nrowsinserted = cmd.ExecuteNonQuery();

                        // Commits both load statements together. If either statement throws before
                        // this line, the catch block rolls the transaction back, so neither
                        // statement's effect remains.
                        trans.Commit();
                    }

                }


                // Start of the SQL text; this opening part and the date fragment that follows are
                // included in every case, whatever the flags.
                contractno = ReadStringResource.WriteToResourceFile(6427767);
                contractno +=
                ReadStringResource.WriteToResourceFile(6427848) +
                ReadStringResource.WriteToResourceFile(6427919) +
                ReadStringResource.WriteToResourceFile(6428014) +
                ReadStringResource.WriteToResourceFile(6428093) +
                ReadStringResource.WriteToResourceFile(6427919) +
                ReadStringResource.WriteToResourceFile(6428164) +
                ReadStringResource.WriteToResourceFile(6428259) +
                ReadStringResource.WriteToResourceFile(6428350) +
                ReadStringResource.WriteToResourceFile(6428441) +
                ReadStringResource.WriteToResourceFile(6428520) +
                ReadStringResource.WriteToResourceFile(6428599) +
                ReadStringResource.WriteToResourceFile(6428678) +
                ReadStringResource.WriteToResourceFile(6428769) +
                ReadStringResource.WriteToResourceFile(6428864) +
                ReadStringResource.WriteToResourceFile(6428975) +
                ReadStringResource.WriteToResourceFile(6429094) +
                ReadStringResource.WriteToResourceFile(6429201) +
                ReadStringResource.WriteToResourceFile(6429288) +
                ReadStringResource.WriteToResourceFile(6429387) +
                ReadStringResource.WriteToResourceFile(6429474) +
                ReadStringResource.WriteToResourceFile(6429581) +
                ReadStringResource.WriteToResourceFile(6429680) +
                ReadStringResource.WriteToResourceFile(6429775) +
                ReadStringResource.WriteToResourceFile(6429870) +
                ReadStringResource.WriteToResourceFile(6429945);
                // The cut-off date, already shifted for selection 2, is formatted with the date
                // pattern from resource 1989 and placed between two fragments.
                contractno +=
                     ReadStringResource.WriteToResourceFile(1876335) + tdUptodt.ToString(ReadStringResource.WriteToResourceFile(1989)) +
                     ReadStringResource.WriteToResourceFile(6430052);
                // Two more fragments common to every case close the shared opening part.
                contractno += ReadStringResource.WriteToResourceFile(6430115);
                contractno += ReadStringResource.WriteToResourceFile(6430224);



                // The main allocation block is built only when tlOnlyPOA is false. With tlOnlyPOA
                // true, the SQL holds only the shared opening plus whichever POA or pool blocks
                // apply.
                if (tlOnlyPOA == false)
                {

                    contractno += ReadStringResource.WriteToResourceFile(6430243);
                    contractno += ReadStringResource.WriteToResourceFile(6430282);
                    contractno += ReadStringResource.WriteToResourceFile(6430319);
                    contractno += ReadStringResource.WriteToResourceFile(6430410);
                    contractno += ReadStringResource.WriteToResourceFile(6430485);
                    contractno += ReadStringResource.WriteToResourceFile(6430552);
                    contractno += ReadStringResource.WriteToResourceFile(421475);
                    contractno += ReadStringResource.WriteToResourceFile(6430637);
                    contractno += ReadStringResource.WriteToResourceFile(526041);
                    contractno += ReadStringResource.WriteToResourceFile(6430730);
                    contractno += ReadStringResource.WriteToResourceFile(526229);
                    contractno += ReadStringResource.WriteToResourceFile(6430807);
                    contractno += ReadStringResource.WriteToResourceFile(6430892);
                    contractno += ReadStringResource.WriteToResourceFile(526573);
                    contractno += ReadStringResource.WriteToResourceFile(526668);
                    contractno += ReadStringResource.WriteToResourceFile(526779);
                    contractno += ReadStringResource.WriteToResourceFile(6430981);
                    // Ratio values go in as plain integers, end first and start second, around the
                    // shared separator fragment 6431203. For example, tnEndratio 1 and
                    // tnStartratio 2 produce 1, then the separator, then 2. The same pattern is
                    // repeated in the POA and pool blocks with different closing fragments.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6431096) +
                                                    tnEndratio + ReadStringResource.WriteToResourceFile(6431203) +
                                                    tnStartratio + ReadStringResource.WriteToResourceFile(6431212);
                    contractno += ReadStringResource.WriteToResourceFile(6431251);
                    contractno += ReadStringResource.WriteToResourceFile(6431340);
                    contractno += ReadStringResource.WriteToResourceFile(53209);
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6431437) +
                            tnEndratio + ReadStringResource.WriteToResourceFile(6431203) +
                            tnStartratio + ReadStringResource.WriteToResourceFile(6431546);
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6431555) +
                               tnEndratio + ReadStringResource.WriteToResourceFile(6431203) +
                               tnStartratio + ReadStringResource.WriteToResourceFile(6431676);
                    contractno += ReadStringResource.WriteToResourceFile(905499);
                    contractno += ReadStringResource.WriteToResourceFile(57372);
                    contractno += ReadStringResource.WriteToResourceFile(62322);
                    contractno += ReadStringResource.WriteToResourceFile(6431699);
                    contractno += ReadStringResource.WriteToResourceFile(1468440);
                    contractno += ReadStringResource.WriteToResourceFile(6431768);
                    contractno += ReadStringResource.WriteToResourceFile(6431881);
                    // The firm number comes from the library object and is passed through
                    // EscapeSqlText before it is placed between quote-closing fragments.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6432008) +
                        ReadStringResource.WriteToResourceFile(6432099) + EscapeSqlText(loldclasslibrary.gcFirmnumber) + ReadStringResource.WriteToResourceFile(617036);
                    // The scrip code is escaped the same way as the firm number.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6432216) + EscapeSqlText(tcScripcode) + ReadStringResource.WriteToResourceFile(8864);
                    contractno += ReadStringResource.WriteToResourceFile(6432329);
                    contractno += ReadStringResource.WriteToResourceFile(6432511);
                    contractno += ReadStringResource.WriteToResourceFile(6432612);
                    contractno += ReadStringResource.WriteToResourceFile(6432685);
                    contractno += ReadStringResource.WriteToResourceFile(6432790);
                    contractno += ReadStringResource.WriteToResourceFile(6432893);
                    contractno += ReadStringResource.WriteToResourceFile(6432990);
                    contractno += ReadStringResource.WriteToResourceFile(244403);
                    contractno += ReadStringResource.WriteToResourceFile(244294);
                    contractno += ReadStringResource.WriteToResourceFile(6433111);
                    contractno += ReadStringResource.WriteToResourceFile(6433188);
                    // Firm number and scrip code are filtered a second time later in this block,
                    // again escaped.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(1468851) +
                        ReadStringResource.WriteToResourceFile(6433295) + EscapeSqlText(loldclasslibrary.gcFirmnumber) + ReadStringResource.WriteToResourceFile(8864);
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6433358) + EscapeSqlText(tcScripcode) + ReadStringResource.WriteToResourceFile(8864);
                    // The cut-off date appears here as a second literal, using the same date
                    // pattern as the opening part.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(1469486) +
                     tdUptodt.ToString(ReadStringResource.WriteToResourceFile(1989)) + ReadStringResource.WriteToResourceFile(27717);
                    contractno += ReadStringResource.WriteToResourceFile(242738);
                    contractno += ReadStringResource.WriteToResourceFile(6433425);
                    contractno += ReadStringResource.WriteToResourceFile(1614220);
                    contractno += ReadStringResource.WriteToResourceFile(1572671);
                    contractno += ReadStringResource.WriteToResourceFile(1572724);
                    contractno += ReadStringResource.WriteToResourceFile(1572785);
                    contractno += ReadStringResource.WriteToResourceFile(6433490);
                    contractno += ReadStringResource.WriteToResourceFile(6433553);
                    contractno += ReadStringResource.WriteToResourceFile(6433612);
                    contractno += ReadStringResource.WriteToResourceFile(6141940);
                    contractno += ReadStringResource.WriteToResourceFile(6433679);
                    contractno += ReadStringResource.WriteToResourceFile(6433738);
                    contractno += ReadStringResource.WriteToResourceFile(6433805);
                    contractno += ReadStringResource.WriteToResourceFile(6433870);
                    contractno += ReadStringResource.WriteToResourceFile(6433939);
                    contractno += ReadStringResource.WriteToResourceFile(6434016);
                    contractno += ReadStringResource.WriteToResourceFile(6434097);
                    contractno += ReadStringResource.WriteToResourceFile(1545325);
                    contractno += ReadStringResource.WriteToResourceFile(6434164);
                    contractno += ReadStringResource.WriteToResourceFile(6434257);
                    contractno += ReadStringResource.WriteToResourceFile(6434290);
                    contractno += ReadStringResource.WriteToResourceFile(6434345);
                    contractno += ReadStringResource.WriteToResourceFile(6434396);
                    contractno += ReadStringResource.WriteToResourceFile(6434461);
                    contractno += ReadStringResource.WriteToResourceFile(6434568);
                    contractno += ReadStringResource.WriteToResourceFile(6434653);
                    contractno += ReadStringResource.WriteToResourceFile(6434730);
                    contractno += ReadStringResource.WriteToResourceFile(6434827);
                    contractno += ReadStringResource.WriteToResourceFile(6434924);
                    contractno += ReadStringResource.WriteToResourceFile(6435025);
                    contractno += ReadStringResource.WriteToResourceFile(6435126);
                    contractno += ReadStringResource.WriteToResourceFile(6435211);
                    contractno += ReadStringResource.WriteToResourceFile(6435296);
                    contractno += ReadStringResource.WriteToResourceFile(6435381);
                    contractno += ReadStringResource.WriteToResourceFile(6435478);
                    contractno += ReadStringResource.WriteToResourceFile(6435579);
                    contractno += ReadStringResource.WriteToResourceFile(6435696);
                    contractno += ReadStringResource.WriteToResourceFile(6435821);
                    contractno += ReadStringResource.WriteToResourceFile(6435914);
                    contractno += ReadStringResource.WriteToResourceFile(6436007);
                    contractno += ReadStringResource.WriteToResourceFile(6436112);
                    contractno += ReadStringResource.WriteToResourceFile(6436225);
                    contractno += ReadStringResource.WriteToResourceFile(6436324);
                    contractno += ReadStringResource.WriteToResourceFile(6436490);
                    // A fourth ratio fragment in this block uses the same end-then-start order,
                    // with its own closing fragment.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6436563) +
                            tnEndratio + ReadStringResource.WriteToResourceFile(6431203) +
                            tnStartratio + ReadStringResource.WriteToResourceFile(6436656);
                    contractno += ReadStringResource.WriteToResourceFile(6436663);
                    contractno += ReadStringResource.WriteToResourceFile(6436766);
                    contractno += ReadStringResource.WriteToResourceFile(6436887);
                    contractno += ReadStringResource.WriteToResourceFile(6437004);
                    contractno += ReadStringResource.WriteToResourceFile(6437099);
                    contractno += ReadStringResource.WriteToResourceFile(6437235);
                    contractno += ReadStringResource.WriteToResourceFile(6436766);
                    contractno += ReadStringResource.WriteToResourceFile(6437367);
                    contractno += ReadStringResource.WriteToResourceFile(6437482);
                    contractno += ReadStringResource.WriteToResourceFile(6437638);
                    // Fragments included only when tnAngleselection is 1, the same selection under
                    // which the XML rows may have been loaded. Other selections skip these lines
                    // without adding a replacement.
                    if (tnAngleselection == 1)
                    {
                        contractno += ReadStringResource.WriteToResourceFile(6437693);
                        contractno += ReadStringResource.WriteToResourceFile(6437823);
                        contractno += ReadStringResource.WriteToResourceFile(6437946);
                    }
                    contractno += ReadStringResource.WriteToResourceFile(6438059);
                    contractno += ReadStringResource.WriteToResourceFile(6438146);
                    contractno += ReadStringResource.WriteToResourceFile(6438263);
                    contractno += ReadStringResource.WriteToResourceFile(6438368);
                    contractno += ReadStringResource.WriteToResourceFile(6438481);
                    contractno += ReadStringResource.WriteToResourceFile(6438602);
                    // A third escaped firm-number filter in the main block.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6438713) +
                                EscapeSqlText(loldclasslibrary.gcFirmnumber) + ReadStringResource.WriteToResourceFile(8864);
                    contractno += ReadStringResource.WriteToResourceFile(6438814);
                    contractno += ReadStringResource.WriteToResourceFile(6438899);
                    contractno += ReadStringResource.WriteToResourceFile(6438990);
                    contractno += ReadStringResource.WriteToResourceFile(6439067);
                    contractno += ReadStringResource.WriteToResourceFile(6439142);
                    contractno += ReadStringResource.WriteToResourceFile(6439225);
                    contractno += ReadStringResource.WriteToResourceFile(6439300);
                    contractno += ReadStringResource.WriteToResourceFile(6439397);
                    contractno += ReadStringResource.WriteToResourceFile(6439494);
                    contractno += ReadStringResource.WriteToResourceFile(6439589);
                    contractno += ReadStringResource.WriteToResourceFile(6439682);
                    contractno += ReadStringResource.WriteToResourceFile(6439765);
                    contractno += ReadStringResource.WriteToResourceFile(6439846);
                    contractno += ReadStringResource.WriteToResourceFile(6439927);
                    contractno += ReadStringResource.WriteToResourceFile(6440020);
                    contractno += ReadStringResource.WriteToResourceFile(6440117);
                    contractno += ReadStringResource.WriteToResourceFile(6440230);
                    contractno += ReadStringResource.WriteToResourceFile(6440351);
                    contractno += ReadStringResource.WriteToResourceFile(6440464);
                    contractno += ReadStringResource.WriteToResourceFile(6440553);
                    contractno += ReadStringResource.WriteToResourceFile(6440654);
                    contractno += ReadStringResource.WriteToResourceFile(6440745);
                    // Selection 1 adds nine fragments here and every other selection adds a single
                    // alternative fragment, so both branches leave the text between the
                    // surrounding shared fragments complete.
                    if (tnAngleselection == 1)
                    {
                        contractno += ReadStringResource.WriteToResourceFile(6440854);
                        contractno += ReadStringResource.WriteToResourceFile(6441008);
                        contractno += ReadStringResource.WriteToResourceFile(6441212);
                        contractno += ReadStringResource.WriteToResourceFile(1186707);
                        contractno += ReadStringResource.WriteToResourceFile(6441400);
                        contractno += ReadStringResource.WriteToResourceFile(73289);
                        contractno += ReadStringResource.WriteToResourceFile(6291);
                        contractno += ReadStringResource.WriteToResourceFile(6441497);
                        contractno += ReadStringResource.WriteToResourceFile(6441580);
                    }
                    else
                    {
                        contractno += ReadStringResource.WriteToResourceFile(6441661);
                    }

                    contractno += ReadStringResource.WriteToResourceFile(6441768);
                    contractno += ReadStringResource.WriteToResourceFile(6441865);
                    // Second selection-dependent pair: thirteen fragments for selection 1, one
                    // alternative fragment otherwise.
                    if (tnAngleselection == 1)
                    {
                        contractno += ReadStringResource.WriteToResourceFile(6441962);
                        contractno += ReadStringResource.WriteToResourceFile(1181746);
                        contractno += ReadStringResource.WriteToResourceFile(152879);
                        contractno += ReadStringResource.WriteToResourceFile(6442118);
                        contractno += ReadStringResource.WriteToResourceFile(6442292);
                        contractno += ReadStringResource.WriteToResourceFile(6442516);
                        contractno += ReadStringResource.WriteToResourceFile(6442609);
                        contractno += ReadStringResource.WriteToResourceFile(6442702);
                        contractno += ReadStringResource.WriteToResourceFile(154266);
                        contractno += ReadStringResource.WriteToResourceFile(1215398);
                        contractno += ReadStringResource.WriteToResourceFile(6442799);
                        contractno += ReadStringResource.WriteToResourceFile(1175010);
                        contractno += ReadStringResource.WriteToResourceFile(6442878);
                    }
                    else
                    {
                        contractno += ReadStringResource.WriteToResourceFile(6442947);
                    }

                    contractno += ReadStringResource.WriteToResourceFile(6443016);
                    contractno += ReadStringResource.WriteToResourceFile(6443105);
                    // Three trailing fragments appear only for selection 1; for other selections
                    // the main block ends at the preceding shared fragments.
                    if (tnAngleselection == 1)
                    {
                        contractno += ReadStringResource.WriteToResourceFile(6443144);
                        contractno += ReadStringResource.WriteToResourceFile(6443267);
                        contractno += ReadStringResource.WriteToResourceFile(6443384);
                    }
                }
                // The POA-stock block is appended after the main block, or directly after the
                // opening part when tlOnlyPOA is true.
                if (tlPoastock == true)
                {
                    // Fragment 633540 is added before the POA block only when the main block was
                    // built, so with tlOnlyPOA true the POA block starts straight after the
                    // opening part.
                    if (tlOnlyPOA == false)
                    {
                        contractno += ReadStringResource.WriteToResourceFile(633540);
                    }
                    contractno += ReadStringResource.WriteToResourceFile(2587887);
                    contractno += ReadStringResource.WriteToResourceFile(6443495);
                    contractno += ReadStringResource.WriteToResourceFile(6443578);
                    contractno += ReadStringResource.WriteToResourceFile(6443653);
                    contractno += ReadStringResource.WriteToResourceFile(526041);
                    contractno += ReadStringResource.WriteToResourceFile(6443748);
                    contractno += ReadStringResource.WriteToResourceFile(421475);
                    contractno += ReadStringResource.WriteToResourceFile(6430730);
                    contractno += ReadStringResource.WriteToResourceFile(526229);
                    contractno += ReadStringResource.WriteToResourceFile(6430807);
                    contractno += ReadStringResource.WriteToResourceFile(6430892);
                    contractno += ReadStringResource.WriteToResourceFile(526573);
                    contractno += ReadStringResource.WriteToResourceFile(526668);
                    contractno += ReadStringResource.WriteToResourceFile(526779);
                    contractno += ReadStringResource.WriteToResourceFile(6443841);
                    contractno += ReadStringResource.WriteToResourceFile(6443910);
                    contractno += ReadStringResource.WriteToResourceFile(6444001);
                    contractno += ReadStringResource.WriteToResourceFile(6444106);
                    contractno += ReadStringResource.WriteToResourceFile(53209);
                    // The POA block splices the ratios in the same end-then-start order, reusing
                    // the closing fragments of the main block.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6444254) +
                            tnEndratio + ReadStringResource.WriteToResourceFile(6431203) +
                            tnStartratio + ReadStringResource.WriteToResourceFile(6431546);
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6444396) +
                               tnEndratio + ReadStringResource.WriteToResourceFile(6431203) +
                               tnStartratio + ReadStringResource.WriteToResourceFile(6431676);
                    contractno += ReadStringResource.WriteToResourceFile(905499);
                    contractno += ReadStringResource.WriteToResourceFile(57372);
                    contractno += ReadStringResource.WriteToResourceFile(62322);
                    contractno += ReadStringResource.WriteToResourceFile(6444550);
                    // A third ratio splice in the POA block ends with the same closing fragment as
                    // the first one in the main block.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6444621) +
                  tnEndratio + ReadStringResource.WriteToResourceFile(6431203) +
                  tnStartratio + ReadStringResource.WriteToResourceFile(6431212);
                    contractno += ReadStringResource.WriteToResourceFile(6444757);
                    contractno += ReadStringResource.WriteToResourceFile(6444818);
                    contractno += ReadStringResource.WriteToResourceFile(6444905);
                    contractno += ReadStringResource.WriteToResourceFile(6444960);
                    contractno += ReadStringResource.WriteToResourceFile(6445033);
                    contractno += ReadStringResource.WriteToResourceFile(6445096);
                    contractno += ReadStringResource.WriteToResourceFile(6445167);
                    contractno += ReadStringResource.WriteToResourceFile(6445280);
                    contractno += ReadStringResource.WriteToResourceFile(6445385);
                    contractno += ReadStringResource.WriteToResourceFile(6445458);
                    contractno += ReadStringResource.WriteToResourceFile(6445573);
                    contractno += ReadStringResource.WriteToResourceFile(6445666);
                    contractno += ReadStringResource.WriteToResourceFile(6445741);
                    contractno += ReadStringResource.WriteToResourceFile(6445856);
                    // The POA block applies its own escaped firm-number and scrip-code filters.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6445963) +
                                EscapeSqlText(loldclasslibrary.gcFirmnumber) + ReadStringResource.WriteToResourceFile(8864);
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6446034) + EscapeSqlText(tcScripcode) + ReadStringResource.WriteToResourceFile(8864);

                    // The POA block filters on the cut-off date with the same date format as the
                    // other date literals.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6446109) +
                     tdUptodt.ToString(ReadStringResource.WriteToResourceFile(1989)) + ReadStringResource.WriteToResourceFile(27717);
                    contractno += ReadStringResource.WriteToResourceFile(242738);
                    contractno += ReadStringResource.WriteToResourceFile(6446200);
                    contractno += ReadStringResource.WriteToResourceFile(6446273);
                    contractno += ReadStringResource.WriteToResourceFile(6446338);
                    contractno += ReadStringResource.WriteToResourceFile(6446399);
                    contractno += ReadStringResource.WriteToResourceFile(6446468);
                    contractno += ReadStringResource.WriteToResourceFile(6433490);
                    contractno += ReadStringResource.WriteToResourceFile(6433553);
                    contractno += ReadStringResource.WriteToResourceFile(6446537);
                    contractno += ReadStringResource.WriteToResourceFile(6141940);
                    contractno += ReadStringResource.WriteToResourceFile(6433679);
                    contractno += ReadStringResource.WriteToResourceFile(6433738);
                    contractno += ReadStringResource.WriteToResourceFile(6433805);
                    contractno += ReadStringResource.WriteToResourceFile(6433870);
                    contractno += ReadStringResource.WriteToResourceFile(6433939);
                    contractno += ReadStringResource.WriteToResourceFile(6434016);
                    contractno += ReadStringResource.WriteToResourceFile(6446606);
                    contractno += ReadStringResource.WriteToResourceFile(6446683);
                    contractno += ReadStringResource.WriteToResourceFile(1545325);
                    contractno += ReadStringResource.WriteToResourceFile(6446742);
                }
                // The pool-account block is added only when tnPoolaccount equals 1; any other
                // value, including 0, leaves it out. Converting an int with Convert.ToInt32
                // returns the value unchanged.
                if (Convert.ToInt32(tnPoolaccount) == 1)
                {
                    // Unlike the POA block, this block adds fragment 633540 without checking
                    // tlOnlyPOA.
                    contractno += ReadStringResource.WriteToResourceFile(633540);
                    contractno += ReadStringResource.WriteToResourceFile(2587887);
                    contractno += ReadStringResource.WriteToResourceFile(6446867);
                    contractno += ReadStringResource.WriteToResourceFile(6446924);
                    contractno += ReadStringResource.WriteToResourceFile(6430637);
                    contractno += ReadStringResource.WriteToResourceFile(526041);
                    contractno += ReadStringResource.WriteToResourceFile(6430552);
                    contractno += ReadStringResource.WriteToResourceFile(421475);
                    contractno += ReadStringResource.WriteToResourceFile(6430730);
                    contractno += ReadStringResource.WriteToResourceFile(526229);
                    contractno += ReadStringResource.WriteToResourceFile(6430807);
                    contractno += ReadStringResource.WriteToResourceFile(6430892);
                    contractno += ReadStringResource.WriteToResourceFile(526573);
                    contractno += ReadStringResource.WriteToResourceFile(526668);
                    contractno += ReadStringResource.WriteToResourceFile(526779);
                    contractno += ReadStringResource.WriteToResourceFile(6446977);
                    contractno += ReadStringResource.WriteToResourceFile(6447044);
                    contractno += ReadStringResource.WriteToResourceFile(6431340);
                    contractno += ReadStringResource.WriteToResourceFile(6447127);
                    contractno += ReadStringResource.WriteToResourceFile(53209);
                    // Ratio splices in the pool block follow the same end-then-start order as the
                    // other blocks.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6447242) +
                            tnEndratio + ReadStringResource.WriteToResourceFile(6431203) +
                            tnStartratio + ReadStringResource.WriteToResourceFile(6431546);
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6447351) +
                               tnEndratio + ReadStringResource.WriteToResourceFile(6431203) +
                               tnStartratio + ReadStringResource.WriteToResourceFile(6431676);
                    contractno += ReadStringResource.WriteToResourceFile(905499);
                    contractno += ReadStringResource.WriteToResourceFile(57372);
                    contractno += ReadStringResource.WriteToResourceFile(62322);
                    contractno += ReadStringResource.WriteToResourceFile(6444550);
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6447472) +
                  tnEndratio + ReadStringResource.WriteToResourceFile(6431203) +
                  tnStartratio + ReadStringResource.WriteToResourceFile(6431212);
                    contractno += ReadStringResource.WriteToResourceFile(6444757);
                    contractno += ReadStringResource.WriteToResourceFile(6444818);
                    contractno += ReadStringResource.WriteToResourceFile(6444905);
                    contractno += ReadStringResource.WriteToResourceFile(6447575);
                    contractno += ReadStringResource.WriteToResourceFile(1468440);
                    contractno += ReadStringResource.WriteToResourceFile(6445096);
                    contractno += ReadStringResource.WriteToResourceFile(6432685);
                    contractno += ReadStringResource.WriteToResourceFile(6432790);
                    contractno += ReadStringResource.WriteToResourceFile(6445385);
                    contractno += ReadStringResource.WriteToResourceFile(6447650);
                    contractno += ReadStringResource.WriteToResourceFile(6445573);
                    contractno += ReadStringResource.WriteToResourceFile(6445666);
                    // The escaped firm-number and scrip-code filters repeat here for the pool
                    // block.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6433188) +
                                    ReadStringResource.WriteToResourceFile(1468851) +
                        ReadStringResource.WriteToResourceFile(6433295) + EscapeSqlText(loldclasslibrary.gcFirmnumber) + ReadStringResource.WriteToResourceFile(8864);
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6433358) + EscapeSqlText(tcScripcode) + ReadStringResource.WriteToResourceFile(8864);
                    contractno += ReadStringResource.WriteToResourceFile(6447757);
                    contractno += ReadStringResource.WriteToResourceFile(6447941);
                    contractno += ReadStringResource.WriteToResourceFile(6448125);
                    // The pool block alone uses a date range, tdStartdate then tdEnddate, each
                    // formatted with the shared date pattern. The cut-off date is not used in this
                    // block.
                    contractno = contractno + ReadStringResource.WriteToResourceFile(6448214) +
                     tdStartdate.ToString(ReadStringResource.WriteToResourceFile(1989)) + ReadStringResource.WriteToResourceFile(27717) +
                     ReadStringResource.WriteToResourceFile(1469486) +
                     tdEnddate.ToString(ReadStringResource.WriteToResourceFile(1989)) + ReadStringResource.WriteToResourceFile(27717);
                    contractno += ReadStringResource.WriteToResourceFile(242738);
                    contractno += ReadStringResource.WriteToResourceFile(6433425);
                    contractno += ReadStringResource.WriteToResourceFile(1572724);
                    contractno += ReadStringResource.WriteToResourceFile(1572785);
                    contractno += ReadStringResource.WriteToResourceFile(6433490);
                    contractno += ReadStringResource.WriteToResourceFile(6433553);
                    contractno += ReadStringResource.WriteToResourceFile(1614098);
                    contractno += ReadStringResource.WriteToResourceFile(6141940);
                    contractno += ReadStringResource.WriteToResourceFile(6433679);
                    contractno += ReadStringResource.WriteToResourceFile(6433738);
                    contractno += ReadStringResource.WriteToResourceFile(6433805);
                    contractno += ReadStringResource.WriteToResourceFile(6433870);
                    contractno += ReadStringResource.WriteToResourceFile(6433939);
                    contractno += ReadStringResource.WriteToResourceFile(6434016);
                    contractno += ReadStringResource.WriteToResourceFile(6448307);
                    contractno += ReadStringResource.WriteToResourceFile(6446683);
                    contractno += ReadStringResource.WriteToResourceFile(1545325);
                    contractno += ReadStringResource.WriteToResourceFile(6448376);
                }
                // One closing fragment ends the statement whichever blocks were included.
                contractno += ReadStringResource.WriteToResourceFile(6448469);

                // The adapter is stored on the shared library object rather than in a local, so it
                // stays reachable through loldclasslibrary after the method returns.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(contractno, loldclasslibrary.gcConn);

                // Fill runs the assembled statement on the still-open connection and appends the
                // result rows to oDt.
                int rowsfilled = loldclasslibrary.moDataadapter.Fill(oDt);

                // An empty result counts as failure: the caller gets null and a message, not an
                // empty table.
                if (oDt.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = ReadStringResource.WriteToResourceFile(1334150);
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;

                }
                // The connection is closed before the table is returned, so the returned data
                // stays available after the connection is closed.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                // On success the message is a resource prefix followed by the row count, e.g. 42
                // rows give the prefix followed by 42.
                loldclasslibrary.gcErrormessage = ReadStringResource.WriteToResourceFile(23245) + oDt.Rows.Count.ToString();

                return oDt;
            }
            catch (Exception e)
            {
                // Defaults to 0 when no number can be taken from the stack trace; it is reported
                // at the end of the error message.
                int gnrecid = 0;
                {
                    // Rolls back only when a transaction was started and still reports a
                    // connection; failures before the XML load have no transaction to undo.
                    if (trans != null && trans.Connection != null)
                    {
                        trans.Rollback();
                    }
                }

                // Looks for the resource 23252 pattern in the stack trace and reads a number only
                // when a match exists and starts after position 0.
                if (Regex.IsMatch(e.StackTrace, ReadStringResource.WriteToResourceFile(23252)))
                {
                    if ((Conversion.Val(Regex.Match(e.StackTrace, ReadStringResource.WriteToResourceFile(23252)).Index) > 0))
                    {
                        // Reads the number from six characters past the first position of resource
                        // 23263 to the end of the stack trace, converted to an int.
                        gnrecid = Convert.ToInt32(e.StackTrace.Substring((e.StackTrace.IndexOf(ReadStringResource.WriteToResourceFile(23263), 0)) + 6));
                    }
                }

                {
                    // The message combines a resource prefix, the exception text, a newline, the
                    // current method's name and the extracted number.
                    loldclasslibrary.gcErrormessage = ReadStringResource.WriteToResourceFile(23276) + e.Message + Environment.NewLine +
                            ReadStringResource.WriteToResourceFile(23323) + MethodBase.GetCurrentMethod().Name + ReadStringResource.WriteToResourceFile(218294) + gnrecid;
                }

                // The connection is closed on the error path as on every other exit.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                // Logs the method name, stack trace, composed message, firm number, user id joined
                // with login address, and the SQL text built so far.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, e.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, contractno);

                // Failures surface only as null plus gcErrormessage; the exception is not
                // rethrown.
                return null;
            }


        }
    }
}
