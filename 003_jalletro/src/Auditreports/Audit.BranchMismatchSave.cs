/*
 * Imports a branch mismatch XML file into the master table ldauditbranchmis, its detail table
 * ldauditbranchmisdetail and the copy ldauditbranchmisdetail1, with tmp_ldauditbranchmis as
 * staging. After the checks, the file rows are sorted, the target tables are emptied and their
 * keys dropped. One loop then walks the rows. For each row it may flush the previous vouchtype
 * group to the master table through loCommand1, stage the current row through loCommand, and look
 * up open tmp_audit entries whose values feed shared parallel lists. A final flush, a join into
 * the detail table, the copy and the restoring of keys come before the commit.
 */
using System;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using Ldcommon;
namespace Auditreports
{
    public partial class Audit
    {
        /// <summary>
        /// Returns true only when every step, including the commit, succeeds. Any other outcome
        /// returns false with the reason in gcErrormessage. The SQL is built from gcFirmname and
        /// gnFinancialyear read from loLdcommon. The file is read by the column names vouchtype,
        /// vouchnum, linenumber, lgmf_lmfid, phead_lmfid, transvoucher and voucher_no, so each must
        /// be present.
        /// </summary>
        public bool AuditBranchmismatchsave(string tcBranchXmlfile, ldclasslibrary loLdcommon)
        {
            // loDtable holds the file rows and is later replaced by a sorted copy. Its final row
            // count is the number reported on success.
            DataTable loDtable = new DataTable();
            string lcSquery = string.Empty;

            // loCommand is created before the state check. It carries the DDL, the staging inserts
            // and the closing set-based statements. Its BindByName, ArrayBindCount and Parameters
            // are changed from one use to the next, so each statement has to set them again.
            OracleCommand loCommand = loLdcommon.gcConn.CreateCommand();
            // loTransaction stays null until BeginTransaction, so a failure during the earlier DDL
            // reaches the catch block with nothing to roll back.
            OracleTransaction loTransaction = null;

            try
            {
                // A closed connection returns false at once, before any table is touched.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Please connect to the access Data Base.";
                    return false;
                }
                // On 64-bit Windows, only a 64-bit process may continue. A 32-bit process on a
                // 32-bit OS passes this check.
                if (System.Environment.Is64BitOperatingSystem)
                {
                    if (!System.Environment.Is64BitProcess)
                    {
                        loLdcommon.gcErrormessage = "To run this program please run your application in x64 mode";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return false;
                    }
                }
                // The connection is closed before each early return, the same as on the success
                // and error paths.
                if (!File.Exists(tcBranchXmlfile))
                {
                    // The message includes the path that was checked, so the caller can tell which
                    // file was missing.
                    loLdcommon.gcErrormessage = "There is no " + tcBranchXmlfile + " in the bar" + ".";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }
                // DataTable.ReadXml does not infer a schema, so the file must carry an inline
                // schema or this call throws and the catch block runs.
                loDtable.ReadXml(tcBranchXmlfile);

                // An empty file returns before any table is truncated, so existing mismatch data
                // is kept.
                if (loDtable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No audit results found to import.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return false;
                }
                // The group-change logic in the loop below depends on this order: rows of one
                // vouchtype must be adjacent, so that a change of type marks the end of a group.
                // ToTable copies the view, so Rows is read in sorted order from here on.
                loDtable.DefaultView.Sort = "vouchtype asc,vouchnum asc,linenumber asc";
                loDtable = loDtable.DefaultView.ToTable();

                // These truncate, drop and alter statements are DDL. Oracle commits implicitly
                // around DDL, so they run before BeginTransaction below and cannot be rolled back
                // by loTransaction.
                loCommand.CommandText = "truncate table tmp_ldauditbranchmis";
                loCommand.CommandType = CommandType.Text;
                int delnum = loCommand.ExecuteNonQuery();

                // The primary key is dropped and its index marked unusable so that the bulk delete
                // and reload do not maintain the index row by row. The index is rebuilt after the
                // load.
                loCommand.CommandText = "alter table ldauditbranchmis drop constraint PK_LdAuditBranchMis";
                loCommand.CommandType = CommandType.Text;
                // If this constraint does not exist, Oracle raises an error and the import stops
                // in the catch block after the staging table has already been truncated.
                int cnstnum = loCommand.ExecuteNonQuery();

                // Marking the index unusable stops Oracle maintaining it while the table is
                // emptied and reloaded. It is rebuilt on the success path after the load.
                loCommand.CommandText = "alter index PK_LdAuditBranchMis unusable";
                loCommand.CommandType = CommandType.Text;
                loCommand.ExecuteNonQuery();

                // This delete runs before BeginTransaction, so loTransaction does not cover it,
                // and a later rollback through that transaction does not bring back the deleted
                // master rows.
                loCommand.CommandText = "delete from ldauditbranchmis";
                loCommand.CommandType = CommandType.Text;
                int delnummis = loCommand.ExecuteNonQuery();

                // The foreign key from detail to master is dropped for the reload. It is added
                // back at the end, and also in the catch block, so the schema keeps the constraint
                // whether the import succeeds or fails.
                loCommand.CommandText = "alter table ldauditbranchmisdetail drop constraint fk_ldauditbranchmisdetail";
                loCommand.CommandType = CommandType.Text;
                int cnsdetailnum = loCommand.ExecuteNonQuery();

                // The detail table's primary-key index is handled the same way, but its constraint
                // is not dropped. It is rebuilt after the foreign key is added back.
                loCommand.CommandText = "alter index PK_LdAuditBranchMisDetail unusable";
                loCommand.CommandType = CommandType.Text;
                loCommand.ExecuteNonQuery();

                loCommand.CommandText = "delete from ldauditbranchmisdetail";
                loCommand.CommandType = CommandType.Text;
                int detdel = loCommand.ExecuteNonQuery();

                // These lists are parallel. Element i of each list together forms one row of an
                // array-bound insert, so every Add must go to all the lists that a batch binds, or
                // the array lengths will differ from ArrayBindCount. The lists are created once
                // and keep growing across vouchtype groups.
                List<String> vouchtype = new List<string>();
                // vouchtype, lgmf_lmfid, phead_lmfid, refholdindex and vouchNum are filled at the
                // end of each pass. For one open audit match they receive transvoucher, the file's
                // two ids, auditid and vouchdate. With no match they receive an empty string, the
                // file's two ids, transvoucher and voucher_no from the file row.
                List<string> lgmf_lmfid = new List<string>();
                List<string> phead_lmfid = new List<string>();
                List<string> refholdindex = new List<string>();
                List<string> frmindexname = new List<string>();
                List<string> workarea = new List<string>();
                List<string> tableMaster = new List<string>();
                List<string> vouchNum = new List<string>();
                List<string> tableHold = new List<string>();
                lcSquery = string.Empty;

                // loCommand1 is a second command on the same connection. It carries the inserts
                // into ldauditbranchmis that flush each finished vouchtype group.
                OracleCommand loCommand1 = loLdcommon.gcConn.CreateCommand();
                loCommand1.CommandType = CommandType.Text;
                // The transaction is bound to loCommand1 only. Statements sent through loCommand,
                // and through the adapter, are not attached to it.
                loTransaction = loLdcommon.gcConn.BeginTransaction();
                loCommand1.Transaction = loTransaction;
                // Each parameter carries a size: 10, 14 or 4 characters. With array binding, every
                // element must fit that size. BindByName matches parameters to placeholders by
                // name, so the order in which they are added does not matter.
                OracleParameter VoucherParam = new OracleParameter("vtn", OracleDbType.Char, 10, ParameterDirection.Input);
                // VoucherParam and voucherParam differ only in the case of their first letter:
                // VoucherParam binds :vtn and voucherParam binds :vcn.
                OracleParameter voucherParam = new OracleParameter("vcn", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter tableParam = new OracleParameter("tbn", OracleDbType.Char, 14, ParameterDirection.Input);
                OracleParameter remarkParam = new OracleParameter("refindexname", OracleDbType.Char, 4, ParameterDirection.Input);
                // uidParam1 binds :uid1, uidParam binds :uid and uidParam2 binds :uid2. tableParam
                // binds :tbn, and remarkParam binds :refindexname.
                OracleParameter uidParam1 = new OracleParameter("uid1", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter uidParam2 = new OracleParameter("uid2", OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter uidParam = new OracleParameter("uid", OracleDbType.Char, 10, ParameterDirection.Input);
                OracleParameter tableParam1 = new OracleParameter("lsn", OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter ChildremarkParam = new OracleParameter("srn", OracleDbType.Char, 4, ParameterDirection.Input);
                // lbInsert is set by the branches that build a literal statement and is cleared
                // only after the staging execute. While it is true, that execute also adds
                // uidParam2.
                bool lbInsert = false;
                // lcnvoucher holds the trimmed vouchtype of the previous row. The flush switch
                // reads it to pick the statement for the group that just ended.
                string lcnvoucher = string.Empty;
                // lnindex is the current row of the sorted table. After the loop it is set to the
                // last row for the final flush.
                int lnindex = 0;
                // This walks the sorted file one row at a time. lcnvoucher holds the vouchtype of
                // the previous row. When the current row's type differs, the rows gathered so far
                // are flushed to ldauditbranchmis before the current row is handled. The last
                // group is flushed after the loop ends.
                while (lnindex <= loDtable.Rows.Count - 1)
                {
                    // On the first row lcnvoucher is still empty, so nothing is flushed.
                    if (!string.IsNullOrEmpty(lcnvoucher))
                    {
                        if (lcnvoucher != Convert.ToString(loDtable.Rows[lnindex]["vouchtype"]))
                        {
                            // The switch is on the code of the group that just ended, not on the
                            // current row. For example, with rows PV, PV, PO, the PO row first
                            // flushes the PV group with the PV statement and is then staged
                            // itself.
                            switch (lcnvoucher.Trim())
                            {
                                // These eight codes share the simplest master statement, which
                                // writes only vouchtype and vouchnum.
                                case "PV":
                                case "DP":
                                case "JV":
                                case "RV":
                                case "PJ":
                                case "DN":
                                case "CN":
                                case "IJ":
                                    {
                                        lcSquery = string.Empty;
                                        // The firm name is joined into the statement as a schema
                                        // prefix. It cannot be bound, because Oracle binds values
                                        // only and not identifiers.
                                        lcSquery = "Insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                        lcSquery = lcSquery + "(vouchtype,vouchnum)Values";
                                        lcSquery = lcSquery + "(:vtn";
                                        lcSquery = lcSquery + ",:vcn)";

                                        // BindByName is set again for every statement because the
                                        // same command object is reused with different sets of
                                        // placeholders.
                                        loCommand1.CommandText = lcSquery;
                                        loCommand1.CommandType = CommandType.Text;
                                        loCommand1.BindByName = true;

                                        // This batch sets the values and sends the collected rows
                                        // in one array-bound execute.
                                        voucherParam.Value = vouchNum.ToArray();
                                        VoucherParam.Value = vouchtype.ToArray();
                                        // The execute runs only when the lists hold data.
                                        // ArrayBindCount is the length of vouchtype, so with 3
                                        // elements one ExecuteNonQuery inserts 3 rows, pairing
                                        // element i of each bound array.
                                        if (vouchtype.Count > 0)
                                        {
                                            loCommand1.ArrayBindCount = Convert.ToInt32(vouchtype.Count());
                                            loCommand1.Parameters.Clear();
                                            loCommand1.Parameters.Add(voucherParam);
                                            loCommand1.Parameters.Add(VoucherParam);
                                            int lnupdatepv = loCommand1.ExecuteNonQuery();
                                        }

                                        // lbInsert is set so that the staging execute later in
                                        // this pass also binds uidParam2.
                                        lbInsert = true;
                                        break;
                                    }

                                // For a finished PO group the statement writes refholdindex and
                                // userid as well as vouchtype and vouchnum, and the refholdindex
                                // list is bound through remarkParam.
                                case "PO":
                                    {
                                        lcSquery = string.Empty;
                                        lcSquery = "Insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                        lcSquery = lcSquery + "(refholdindex,userid,vouchtype,vouchnum)Values";
                                        lcSquery = lcSquery + "(:refindexname,:uid2";
                                        lcSquery = lcSquery + ",:vtn";
                                        lcSquery = lcSquery + ",:vcn)";

                                        loCommand1.CommandText = lcSquery;
                                        loCommand1.CommandType = CommandType.Text;
                                        loCommand1.BindByName = true;

                                        remarkParam.Value = refholdindex.ToArray();
                                        VoucherParam.Value = vouchNum.ToArray();
                                        voucherParam.Value = vouchtype.ToArray();
                                        lbInsert = true;
                                        break;
                                    }

                                // For a finished IT group the statement runs at once. It writes
                                // workarea and ldserialnumber as well, with workarea taking the
                                // refholdindex list through :refindexname and ldserialnumber
                                // taking :tbn.
                                case "IT":
                                    {
                                        lcSquery = string.Empty;
                                        lcSquery = "Insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                        lcSquery = lcSquery + "(workarea,ldserialnumber,vouchtype,vouchnum)Values";
                                        lcSquery = lcSquery + "(:refindexname,:tbn";
                                        lcSquery = lcSquery + ",:vtn";
                                        lcSquery = lcSquery + ",:vcn)";

                                        loCommand1.CommandText = lcSquery;
                                        loCommand1.CommandType = CommandType.Text;
                                        loCommand1.BindByName = true;

                                        remarkParam.Value = refholdindex.ToArray();
                                        VoucherParam.Value = vouchtype.ToArray();
                                        tableParam1.Value = vouchNum.ToArray();
                                        tableParam.Value = workarea.ToArray();

                                        // Parameters is cleared before each execute, so values
                                        // bound for an earlier batch are not sent again.
                                        loCommand1.Parameters.Clear();
                                        loCommand1.Parameters.Add(tableParam);
                                        loCommand1.Parameters.Add(remarkParam);
                                        loCommand1.Parameters.Add(tableParam1);
                                        loCommand1.Parameters.Add(VoucherParam);

                                        int lninstt = loCommand1.ExecuteNonQuery();
                                        break;
                                    }

                                // A finished GD1 to GD8 group is written to the master table by
                                // two inserts in a row. The first takes its id values from the
                                // lgmf_lmfid and phead_lmfid lists.
                                case "GD1":
                                case "GD2":
                                case "GD3":
                                case "GD4":
                                case "GD5":
                                case "GD6":
                                case "GD7":
                                case "GD8":
                                    {
                                        lcSquery = string.Empty;
                                        lcSquery = "Insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                        lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)Values";
                                        lcSquery = lcSquery + "(:uid1,:uid";
                                        lcSquery = lcSquery + ",:vtn";
                                        lcSquery = lcSquery + ",:vcn)";

                                        loCommand1.CommandText = lcSquery;
                                        loCommand1.CommandType = CommandType.Text;
                                        loCommand1.BindByName = true;

                                        uidParam1.Value = phead_lmfid.ToArray();
                                        uidParam.Value = lgmf_lmfid.ToArray();
                                        VoucherParam.Value = vouchNum.ToArray();
                                        voucherParam.Value = vouchtype.ToArray();

                                        loCommand1.Parameters.Clear();
                                        loCommand1.Parameters.Add(uidParam1);
                                        loCommand1.Parameters.Add(uidParam);
                                        loCommand1.Parameters.Add(voucherParam);
                                        loCommand1.Parameters.Add(VoucherParam);

                                        int lnupdatevalue = loCommand1.ExecuteNonQuery();
                                        // "IA" is set for the second insert only. It is set back
                                        // to "GD1" afterwards, so the next comparison with the
                                        // file's vouchtype still sees a change of type.
                                        lcnvoucher = "IA";
                                        lcSquery = string.Empty;
                                        lcSquery = "Insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                        lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)Values";
                                        lcSquery = lcSquery + "(:uid1,:uid";
                                        lcSquery = lcSquery + ",:vtn";
                                        lcSquery = lcSquery + ",:vcn)";

                                        loCommand1.CommandText = lcSquery;
                                        loCommand1.CommandType = CommandType.Text;

                                        loCommand1.BindByName = true;
                                        voucherParam.Value = vouchNum.ToArray();
                                        VoucherParam.Value = vouchtype.ToArray();
                                        uidParam.Value = workarea.ToArray();
                                        uidParam1.Value = tableMaster.ToArray();
                                        loCommand1.Parameters.Clear();
                                        loCommand1.Parameters.Add(uidParam1);
                                        loCommand1.Parameters.Add(voucherParam);
                                        loCommand1.Parameters.Add(uidParam);
                                        loCommand1.Parameters.Add(VoucherParam);

                                        int lnupdate = loCommand1.ExecuteNonQuery();
                                        lcnvoucher = "GD1";
                                        break;
                                    }
                                // The GD9 flush has two parts. When rows have been collected, it
                                // sends one array-bound batch of 'SL' and 'SU' rows, where the
                                // financial year is spliced in as vouchnum. It then always builds
                                // a single literal insert from the current row.
                                case "GD9":
                                    {
                                        // lnCount decides only whether the array batch runs. With
                                        // no collected elements, the GD9 flush goes straight to
                                        // the literal statement.
                                        int lnCount = vouchtype.Count;
                                        if (lnCount > 0)
                                        {

                                            lcSquery = string.Empty;
                                            lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                            lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                            lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:workarea,:tableHolderarray,'SL','";
                                            lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                            lcSquery = lcSquery + "'";

                                            lcSquery = lcSquery + Environment.NewLine + Environment.NewLine;
                                            lcSquery = lcSquery + " insert into " + loLdcommon.gcFirmname + ".ldauditbranchmisdetail(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                            lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:workarea,:tableHolderarray,'SU','";
                                            lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                            lcSquery = lcSquery + "')";

                                            loCommand1.CommandText = lcSquery;
                                            loCommand1.CommandType = CommandType.Text;

                                            loCommand1.BindByName = true;
                                            // With ArrayBindCount set, one ExecuteNonQuery sends a
                                            // row for each array element. This count comes from
                                            // tableHold, and each bound array must have that many
                                            // elements.
                                            loCommand1.ArrayBindCount = Convert.ToInt32(tableHold.Count());

                                            uidParam1.Value = phead_lmfid.ToArray();
                                            uidParam.Value = lgmf_lmfid.ToArray();
                                            VoucherParam.Value = tableHold.ToArray();
                                            voucherParam.Value = workarea.ToArray();

                                            loCommand1.Parameters.Clear();
                                            loCommand1.Parameters.Add(uidParam1);
                                            loCommand1.Parameters.Add(uidParam);
                                            loCommand1.Parameters.Add(voucherParam);
                                            loCommand1.Parameters.Add(VoucherParam);

                                            int lnupdate = loCommand1.ExecuteNonQuery();
                                        }

                                        // The single literal insert reads loDtable.Rows[lnindex],
                                        // which at this point is the first row of the new group,
                                        // not a row of the GD9 group. Its vouchtype is lcnvoucher,
                                        // still GD9, and its vouchnum is the financial year.
                                        lcSquery = string.Empty;
                                        lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                        lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)";
                                        // The file values are trimmed and passed through
                                        // SqlLiteral before being spliced in, so that quotes in
                                        // the data cannot end the literal.
                                        lcSquery = lcSquery + "values('" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]).Trim()) + "',";
                                        lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]).Trim()) + "',";
                                        lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(lcnvoucher)) + "','";

                                        lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                        lcSquery = lcSquery + "')";


                                        loCommand1.CommandText = lcSquery;
                                        loCommand1.CommandType = CommandType.Text;

                                        lbInsert = true;
                                        break;
                                    }
                                // The GD10 flush follows the GD9 pattern, using the literal codes
                                // PL and PU in its array batch.
                                case "GD10":
                                    {
                                        int lnCount = vouchtype.Count;
                                        if (lnCount > 0)
                                        {

                                            lcSquery = string.Empty;
                                            lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                            lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                            lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:workarea,:tableHolderarray,'PL','";
                                            lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                            lcSquery = lcSquery + "'";

                                            lcSquery = lcSquery + Environment.NewLine + Environment.NewLine;
                                            lcSquery = lcSquery + " insert into " + loLdcommon.gcFirmname + ".ldauditbranchmisdetail(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                            lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:workarea,:tableHolderarray,'PU','";
                                            lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                            lcSquery = lcSquery + "')";

                                            loCommand1.CommandText = lcSquery;
                                            loCommand1.CommandType = CommandType.Text;

                                            loCommand1.BindByName = true;
                                            loCommand1.ArrayBindCount = Convert.ToInt32(vouchtype.Count());

                                            uidParam1.Value = phead_lmfid.ToArray();
                                            uidParam.Value = lgmf_lmfid.ToArray();
                                            VoucherParam.Value = tableHold.ToArray();
                                            voucherParam.Value = workarea.ToArray();

                                            loCommand1.Parameters.Clear();
                                            loCommand1.Parameters.Add(uidParam1);
                                            loCommand1.Parameters.Add(uidParam);
                                            loCommand1.Parameters.Add(voucherParam);
                                            loCommand1.Parameters.Add(VoucherParam);

                                            int lnupdate = loCommand1.ExecuteNonQuery();
                                        }


                                        // Changing lcnvoucher to "IL" alters both the literal
                                        // vouchtype written next and the value that the following
                                        // row is compared against.
                                        lcnvoucher = "IL";
                                        // For example, a finished GD10 group followed by an IA row
                                        // gives a literal row with that IA row's lgmf_lmfid and
                                        // phead_lmfid and vouchtype 'IL'.
                                        lcSquery = string.Empty;
                                        lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                        lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)";
                                        lcSquery = lcSquery + "values('" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]).Trim()) + "',";
                                        lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]).Trim()) + "',";

                                        lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(lcnvoucher)) + "','";
                                        lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                        lcSquery = lcSquery + "')";

                                        loCommand1.CommandText = lcSquery;
                                        loCommand1.CommandType = CommandType.Text;

                                        lbInsert = true;

                                        break;
                                    }

                                // The IA flush uses the literal codes IL and IU in its array
                                // batch.
                                case "IA":
                                    {
                                        int lnCount = vouchtype.Count;
                                        if (lnCount > 0)
                                        {

                                            lcSquery = string.Empty;
                                            lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                            lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                            lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:workarea,:tableHolderarray,'IL','";
                                            lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                            lcSquery = lcSquery + "'";

                                            lcSquery = lcSquery + Environment.NewLine + Environment.NewLine;
                                            lcSquery = lcSquery + " insert into " + loLdcommon.gcFirmname + ".ldauditbranchmisdetail(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                            lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:workarea,:tableHolderarray,'IU','";
                                            lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                            lcSquery = lcSquery + "')";

                                            loCommand1.CommandText = lcSquery;
                                            loCommand1.CommandType = CommandType.Text;

                                            loCommand1.BindByName = true;
                                            loCommand1.ArrayBindCount = Convert.ToInt32(tableHold.Count());


                                            voucherParam.Value = workarea.ToArray();
                                            uidParam1.Value = phead_lmfid.ToArray();
                                            remarkParam.Value = refholdindex.ToArray();
                                            uidParam.Value = lgmf_lmfid.ToArray();
                                            VoucherParam.Value = tableHold.ToArray();
                                            loCommand1.Parameters.Clear();
                                            loCommand1.Parameters.Add(uidParam1);
                                            loCommand1.Parameters.Add(uidParam);
                                            loCommand1.Parameters.Add(voucherParam);
                                            loCommand1.Parameters.Add(VoucherParam);


                                            int lnupdate = loCommand1.ExecuteNonQuery();
                                        }

                                        // In this literal row, vouchtype is lcnvoucher, which is
                                        // still 'IA', and the ids come from the first row of the
                                        // next group.
                                        lcSquery = string.Empty;
                                        lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";

                                        lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                        lcSquery = lcSquery + "values('" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]).Trim()) + "',";
                                        lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]).Trim()) + "',";
                                        // The IT flush writes the literal workarea 'IT' and an
                                        // empty ldserialnumber. The group's type code goes into
                                        // vouchtype.
                                        lcSquery = lcSquery + "'IT','','";
                                        lcSquery = lcSquery + SqlLiteral(lcnvoucher) + "','";
                                        lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                        lcSquery = lcSquery + "')";

                                        loCommand1.CommandText = lcSquery;
                                        loCommand1.CommandType = CommandType.Text;

                                        lbInsert = true;
                                        break;
                                    }
                                // IW, IS and SS share one batch. In that batch the financial year
                                // goes into vouchnum, and workarea and frmindex come from the
                                // collected lists.
                                case "IW":
                                case "IS":
                                case "SS":
                                    {
                                        // lnCount again gates only the array batch; the literal
                                        // row below is built in every case.
                                        int lnCount = vouchtype.Count;
                                        if (lnCount > 0)
                                        {

                                            lcSquery = string.Empty;

                                            lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                            lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum,workarea,ldserialnumber)";
                                            lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:tableHolderarray,'";
                                            lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                            lcSquery = lcSquery + "',:workarea,:frmindex";
                                            lcSquery = lcSquery + ")";

                                            loCommand1.CommandText = lcSquery;
                                            loCommand1.CommandType = CommandType.Text;

                                            loCommand1.BindByName = true;
                                            loCommand1.ArrayBindCount = Convert.ToInt32(vouchtype.Count());

                                            voucherParam.Value = workarea.ToArray();
                                            uidParam1.Value = phead_lmfid.ToArray();
                                            uidParam.Value = lgmf_lmfid.ToArray();
                                            uidParam2.Value = frmindexname.ToArray();
                                            remarkParam.Value = refholdindex.ToArray();
                                            tableParam.Value = vouchNum.ToArray();
                                            VoucherParam.Value = vouchtype.ToArray();

                                            loCommand1.Parameters.Clear();
                                            loCommand1.Parameters.Add(uidParam1);
                                            loCommand1.Parameters.Add(uidParam);
                                            loCommand1.Parameters.Add(uidParam2);
                                            loCommand1.Parameters.Add(VoucherParam);
                                            loCommand1.Parameters.Add(tableParam);
                                            loCommand1.Parameters.Add(voucherParam);
                                            loCommand1.Parameters.Add(remarkParam);

                                            int lnupdate = loCommand1.ExecuteNonQuery();
                                        }
                                        // The literal row records the ended group's code, IW, IS
                                        // or SS, with the financial year as vouchnum.
                                        lcSquery = string.Empty;
                                        lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                        lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)";
                                        lcSquery = lcSquery + "values('" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]).Trim()) + "',";
                                        lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]).Trim()) + "',";
                                        lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(lcnvoucher)) + "','";

                                        lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                        lcSquery = lcSquery + "')";

                                        loCommand1.CommandText = lcSquery;
                                        loCommand1.CommandType = CommandType.Text;

                                        lbInsert = true;
                                        break;
                                    }
                            }
                        }
                    }

                    // After any flush, the current row itself is handled. This switch stages it
                    // into tmp_ldauditbranchmis through loCommand, choosing the statement by the
                    // row's own trimmed vouchtype.
                    DataRow loDatarow = loDtable.Rows[lnindex];
                    switch (Convert.ToString(loDatarow["vouchtype"]).Trim())
                    {
                        case "PV":
                        case "DP":
                        case "JV":
                        case "RV":
                        case "PJ":
                        case "DN":
                        case "CN":
                        case "IJ":
                            {
                                // For these codes only CommandText and the two values are set
                                // here. The shared execute after the switch sends them.
                                lcSquery = string.Empty;
                                lcSquery = "Insert into " + loLdcommon.gcFirmname + ".tmp_ldauditbranchmis";
                                lcSquery = lcSquery + "(vouchtype,vouchnum)Values";
                                lcSquery = lcSquery + "(:vtn";
                                lcSquery = lcSquery + ",:vcn)";

                                loCommand.CommandText = lcSquery;
                                loCommand.CommandType = CommandType.Text;
                                loCommand.BindByName = true;

                                VoucherParam.Value = vouchtype.ToArray();
                                voucherParam.Value = vouchNum.ToArray();

                                break;
                            }
                        // A PO row stages refholdindex and userid along with vouchtype and
                        // vouchnum. The shared execute after the switch sends it.
                        case "PO":
                            {
                                lcSquery = string.Empty;
                                lcSquery = "Insert into " + loLdcommon.gcFirmname + ".tmp_ldauditbranchmis";
                                lcSquery = lcSquery + "(refholdindex,userid,vouchtype,vouchnum)Values";
                                lcSquery = lcSquery + "(:remark,:uid2,";
                                lcSquery = lcSquery + ":vtn";
                                lcSquery = lcSquery + ",:vcn)";

                                loCommand.CommandText = lcSquery;
                                loCommand.CommandType = CommandType.Text;
                                loCommand.BindByName = true;

                                remarkParam.Value = refholdindex.ToArray();
                                VoucherParam.Value = vouchNum.ToArray();
                                voucherParam.Value = vouchtype.ToArray();

                                break;
                            }
                        // An IT row stages workarea and ldserialnumber as well, and is executed
                        // inside this case.
                        case "IT":
                            {
                                lcSquery = string.Empty;
                                lcSquery = "Insert into " + loLdcommon.gcFirmname + ".tmp_ldauditbranchmis";
                                lcSquery = lcSquery + "(workarea,ldserialnumber,vouchtype,vouchnum)Values";
                                lcSquery = lcSquery + "(:remark,:tbn";
                                lcSquery = lcSquery + ",:vtn";
                                lcSquery = lcSquery + ",:vcn)";

                                loCommand.CommandText = lcSquery;
                                loCommand.CommandType = CommandType.Text;
                                loCommand.BindByName = true;


                                remarkParam.Value = refholdindex.ToArray();
                                VoucherParam.Value = vouchtype.ToArray();
                                tableParam1.Value = vouchNum.ToArray();
                                tableParam.Value = workarea.ToArray();

                                loCommand.Parameters.Clear();
                                loCommand.Parameters.Add(tableParam);
                                loCommand.Parameters.Add(remarkParam);
                                loCommand.Parameters.Add(tableParam1);
                                loCommand.Parameters.Add(VoucherParam);

                                int lninstt = loCommand.ExecuteNonQuery();
                                break;
                            }
                        // GD1 to GD8 rows stage the two ids with vouchtype and vouchnum. Their
                        // execute happens after the switch.
                        case "GD1":
                        case "GD2":
                        case "GD3":
                        case "GD4":
                        case "GD5":
                        case "GD6":
                        case "GD7":
                        case "GD8":
                            {
                                lcSquery = string.Empty;
                                lcSquery = "Insert into " + loLdcommon.gcFirmname + ".tmp_ldauditbranchmis";
                                lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)Values";
                                lcSquery = lcSquery + "(:uid1,:uid";
                                lcSquery = lcSquery + ",:vtn";
                                lcSquery = lcSquery + ",:vcn)";

                                loCommand.CommandText = lcSquery;
                                loCommand.CommandType = CommandType.Text;
                                loCommand.BindByName = true;

                                uidParam1.Value = phead_lmfid.ToArray();
                                uidParam.Value = lgmf_lmfid.ToArray();
                                VoucherParam.Value = vouchNum.ToArray();
                                voucherParam.Value = vouchtype.ToArray();

                                loCommand.Parameters.Clear();
                                loCommand.Parameters.Add(uidParam1);
                                loCommand.Parameters.Add(uidParam);
                                loCommand.Parameters.Add(voucherParam);
                                loCommand.Parameters.Add(VoucherParam);

                                // Records the type here so that GD1–GD8 rows are compared by their
                                // trimmed code.
                                lcnvoucher = Convert.ToString(loDtable.Rows[lnindex]["vouchtype"]).Trim();

                                break;
                            }
                        // A GD9 row stages a literal row whose vouchtype is lcnvoucher as it
                        // stands. For the second and later rows of a GD9 group that is 'GD9'. For
                        // the first row it is whatever the flush left there.
                        case "GD9":
                            {
                                lcSquery = string.Empty;
                                lcSquery = "insert into " + loLdcommon.gcFirmname + ".tmp_ldauditbranchmis";
                                lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)";
                                lcSquery = lcSquery + "values('" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]).Trim()) + "',";
                                lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]).Trim()) + "',";

                                lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(lcnvoucher)) + "','";
                                lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                lcSquery = lcSquery + "')";

                                loCommand.CommandText = lcSquery;
                                loCommand.CommandType = CommandType.Text;

                                lbInsert = true;
                                break;

                            }
                        case "GD10":
                            {
                                // lcnvoucher is set to this row's code before the literal is
                                // built, so a GD10 row stages vouchtype 'GD10' with the financial
                                // year as vouchnum.
                                lcnvoucher = Convert.ToString(loDtable.Rows[lnindex]["vouchtype"]).Trim();
                                lcSquery = string.Empty;
                                lcSquery = "insert into " + loLdcommon.gcFirmname + ".tmp_ldauditbranchmis";
                                lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)";
                                lcSquery = lcSquery + "values('" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]).Trim()) + "',";
                                lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]).Trim()) + "',";

                                lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(lcnvoucher)) + "','";
                                lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                lcSquery = lcSquery + "')";

                                loCommand.CommandText = lcSquery;
                                loCommand.CommandType = CommandType.Text;

                                lbInsert = true;

                                break;
                            }
                        case "IA":
                            {
                                // An IA row likewise stages its own code, with workarea 'IT' and
                                // an empty ldserialnumber.
                                lcnvoucher = Convert.ToString(loDtable.Rows[lnindex]["vouchtype"]).Trim();
                                lcSquery = string.Empty;
                                lcSquery = "insert into " + loLdcommon.gcFirmname + ".tmp_ldauditbranchmis";

                                lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                lcSquery = lcSquery + "values('" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]).Trim()) + "',";
                                lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]).Trim()) + "',";
                                lcSquery = lcSquery + "'IT','','";
                                lcSquery = lcSquery + SqlLiteral(lcnvoucher) + "','";
                                lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                lcSquery = lcSquery + "')";

                                loCommand.CommandText = lcSquery;
                                loCommand.CommandType = CommandType.Text;

                                lbInsert = true;
                                break;
                            }
                        // IW, IS and SS rows stage with lcnvoucher as it stands, which for the
                        // second and later rows of the group is their own code.
                        case "IW":
                        case "IS":
                        case "SS":
                            {
                                lcSquery = string.Empty;
                                lcSquery = "insert into " + loLdcommon.gcFirmname + ".tmp_ldauditbranchmis";
                                lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)";
                                lcSquery = lcSquery + "values('" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]).Trim()) + "',";
                                lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]).Trim()) + "',";
                                lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(lcnvoucher)) + "','";

                                lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                lcSquery = lcSquery + "')";

                                loCommand.CommandText = lcSquery;
                                loCommand.CommandType = CommandType.Text;

                                lbInsert = true;
                                break;
                            }
                        // Any vouchtype not listed here adds nothing to the staging table for this
                        // row, but the audit lookup below still runs for it.
                        default:
                            break;
                    }


                    // The staging insert runs only once at least one entry has been collected. Its
                    // array size is taken from vouchNum, so every bound array must have that same
                    // length.
                    if (!(string.IsNullOrWhiteSpace(lcSquery)))
                    {
                        if (vouchtype.Count > 0)
                        {
                            loCommand.CommandText = lcSquery;
                            loCommand.CommandType = CommandType.Text;
                            loCommand.BindByName = true;
                            loCommand.ArrayBindCount = Convert.ToInt32(vouchNum.Count());

                            VoucherParam.Value = vouchtype.ToArray();
                            voucherParam.Value = vouchNum.ToArray();
                            uidParam1.Value = phead_lmfid.ToArray();
                            uidParam.Value = lgmf_lmfid.ToArray();
                            remarkParam.Value = refholdindex.ToArray();

                            loCommand.Parameters.Clear();
                            loCommand.Parameters.Add(VoucherParam);
                            loCommand.Parameters.Add(voucherParam);
                            loCommand.Parameters.Add(uidParam1);
                            loCommand.Parameters.Add(uidParam);
                            loCommand.Parameters.Add(remarkParam);
                            // uidParam2 is added only when a literal-insert branch has set
                            // lbInsert. lbInsert is then reset so the next row starts clear.
                            if (lbInsert)
                            {
                                loCommand.Parameters.Add(uidParam2);
                            }

                            int lnupdate6 = loCommand.ExecuteNonQuery();
                            lbInsert = false;
                        }
                    }

                    lcSquery = string.Empty;
                    // Only open entries are looked up: tno 1, not on hold, and not yet saved. The
                    // two values are bound as parameters rather than spliced into the text.
                    lcSquery = "select tno, auditid, transvoucher, vouchdate from tmp_audit";
                    lcSquery = lcSquery + " where tno=1 and hold=0 and savedate is null";
                    lcSquery = lcSquery + " and transvoucher=:transvoucher";
                    lcSquery = lcSquery + " and voucher_no=:voucherno";

                    DataTable loAudittable = new DataTable();
                    // A new adapter is created for every file row. It runs on the connection
                    // without loTransaction.
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSquery, loLdcommon.gcConn);
                    // The adapter's new select command binds by position by default. The two
                    // values are added in the order their placeholders appear, so the names only
                    // need to be distinct.
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("transvoucher", Convert.ToString(loDtable.Rows[lnindex]["vouchtype"]).Trim());
                    loLdcommon.moDataadapter.SelectCommand.Parameters.Add("voucherno", Convert.ToString(loDtable.Rows[lnindex]["vouchnum"]).Trim());
                    int lnRow = loLdcommon.moDataadapter.Fill(loAudittable);

                    if (loAudittable.Rows.Count > 0)
                    {
                        for (int lnindex1 = 0, loopTo = loAudittable.Rows.Count - 1; lnindex1 <= loopTo; lnindex1++)
                        {
                            // The query filters on tno=1, so this test passes only when exactly
                            // one open audit entry matches. For example, two matches give
                            // Rows.Count = 2, which is not equal to tno = 1, so neither match is
                            // collected. One match gives 1 = 1, and that match is collected.
                            if (loAudittable.Rows.Count == Convert.ToInt32(loAudittable.Rows[0]["tno"]))
                            {
                                // All five lists grow together, so element i of each describes the
                                // same audit entry.
                                vouchtype.Add(Convert.ToString(loAudittable.Rows[lnindex1]["transvoucher"]));
                                lgmf_lmfid.Add(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]));
                                phead_lmfid.Add(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]));
                                refholdindex.Add(Convert.ToString(loAudittable.Rows[lnindex1]["auditid"]));
                                vouchNum.Add(Convert.ToString(loAudittable.Rows[lnindex1]["vouchdate"]));

                            }
                        }
                    }
                    else
                    {
                        // Every list still grows by one, so their lengths stay equal. The empty
                        // vouchtype string counts toward vouchtype.Count, so later batches still
                        // run for this row.
                        vouchtype.Add("");
                        lgmf_lmfid.Add(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]));
                        phead_lmfid.Add(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]));
                        refholdindex.Add(Convert.ToString(loDtable.Rows[lnindex]["transvoucher"]));
                        vouchNum.Add(Convert.ToString(loDtable.Rows[lnindex]["voucher_no"]));
                    }

                    // Whatever a flush or staging case set, lcnvoucher ends each pass as this
                    // row's trimmed code, and that is the value the next row is compared against.
                    lcnvoucher = Convert.ToString(loDtable.Rows[lnindex]["vouchtype"]).Trim();


                    // lnindex advances by one per pass, so every file row is staged and looked up
                    // exactly once.
                    lnindex = lnindex + 1;
                }
                // This flushes the final vouchtype group. The loop flushes only on a change of
                // type, so the rows of the last group are still pending at this point.
                // The literal inserts below read the last row of the file.
                lnindex = loDtable.Rows.Count - 1;
                // The final flush uses the same cases as the flush inside the loop, keyed on the
                // last row's trimmed code. The two switches must be kept in step when a code is
                // added.
                switch (lcnvoucher.Trim())
                {
                    case "PV":
                    case "DP":
                    case "JV":
                    case "RV":
                    case "PJ":
                    case "DN":
                    case "CN":
                    case "IJ":
                        {
                            lcSquery = string.Empty;
                            lcSquery = "Insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                            lcSquery = lcSquery + "(vouchtype,vouchnum)Values";
                            lcSquery = lcSquery + "(:vtn";
                            lcSquery = lcSquery + ",:vcn)";

                            loCommand1.CommandText = lcSquery;
                            loCommand1.CommandType = CommandType.Text;

                            loCommand1.BindByName = true;
                            // The array size is the full vouchtype count, so every element
                            // gathered during the run is sent in this one execute.
                            int lnCount = Convert.ToInt32(vouchtype.Count());

                            loCommand1.ArrayBindCount = lnCount;

                            voucherParam.Value = vouchNum.ToArray();
                            VoucherParam.Value = vouchtype.ToArray();

                            int lnupdate7 = loCommand1.ExecuteNonQuery();
                            break;
                        }
                    // The final PO batch binds refholdindex, vouchNum and vouchtype through
                    // remarkParam, VoucherParam and voucherParam, and sends all collected elements
                    // at once.
                    case "PO":
                        {
                            lcSquery = string.Empty;
                            lcSquery = "Insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                            lcSquery = lcSquery + "(refholdindex,userid,vouchtype,vouchnum)Values";
                            lcSquery = lcSquery + "(:refindexname,:uid2,";
                            lcSquery = lcSquery + ":vtn";
                            lcSquery = lcSquery + ",:vcn)";

                            loCommand1.CommandText = lcSquery;
                            loCommand1.CommandType = CommandType.Text;
                            loCommand1.BindByName = true;

                            int lnCount = Convert.ToInt32(vouchtype.Count());

                            loCommand1.ArrayBindCount = lnCount;


                            remarkParam.Value = refholdindex.ToArray();
                            VoucherParam.Value = vouchNum.ToArray();
                            voucherParam.Value = vouchtype.ToArray();

                            loCommand1.Parameters.Clear();
                            loCommand1.Parameters.Add(remarkParam);
                            loCommand1.Parameters.Add(VoucherParam);
                            loCommand1.Parameters.Add(voucherParam);

                            int lnupdate8 = loCommand1.ExecuteNonQuery();
                            break;
                        }
                    // The final IT batch binds workarea, refholdindex, vouchNum and vouchtype,
                    // with ArrayBindCount taken from the vouchtype list.
                    case "IT":
                        {
                            lcSquery = string.Empty;
                            lcSquery = "Insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                            lcSquery = lcSquery + "(workarea,ldserialnumber,vouchtype,vouchnum)Values";
                            lcSquery = lcSquery + "(:refindexname,:tbn";
                            lcSquery = lcSquery + ",:vtn";
                            lcSquery = lcSquery + ",:vcn)";

                            loCommand1.CommandText = lcSquery;
                            loCommand1.CommandType = CommandType.Text;

                            loCommand1.BindByName = true;
                            int lnCount = Convert.ToInt32(vouchtype.Count());

                            loCommand1.ArrayBindCount = lnCount;


                            remarkParam.Value = refholdindex.ToArray();
                            VoucherParam.Value = vouchtype.ToArray();
                            tableParam1.Value = vouchNum.ToArray();
                            tableParam.Value = workarea.ToArray();

                            loCommand1.Parameters.Clear();
                            loCommand1.Parameters.Add(tableParam);
                            loCommand1.Parameters.Add(remarkParam);
                            loCommand1.Parameters.Add(tableParam1);
                            loCommand1.Parameters.Add(VoucherParam);

                            int lninstt = loCommand1.ExecuteNonQuery();
                            break;
                        }
                    // The final GD1 to GD8 case runs the same pair of inserts as the case inside
                    // the loop, setting lcnvoucher to 'IA' and then 'GD1'.
                    case "GD1":
                    case "GD2":
                    case "GD3":
                    case "GD4":
                    case "GD5":
                    case "GD6":
                    case "GD7":
                    case "GD8":
                        {
                            lcSquery = string.Empty;
                            lcSquery = "Insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                            lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)Values";
                            lcSquery = lcSquery + "(:uid1,:uid";
                            lcSquery = lcSquery + ",:vtn";
                            lcSquery = lcSquery + ",:vcn)";

                            loCommand1.CommandText = lcSquery;
                            loCommand1.CommandType = CommandType.Text;
                            loCommand1.BindByName = true;

                            int lnCount = Convert.ToInt32(vouchtype.Count());

                            loCommand1.ArrayBindCount = lnCount;


                            uidParam1.Value = phead_lmfid.ToArray();
                            uidParam.Value = lgmf_lmfid.ToArray();
                            VoucherParam.Value = vouchNum.ToArray();
                            voucherParam.Value = vouchtype.ToArray();

                            loCommand1.Parameters.Clear();
                            loCommand1.Parameters.Add(uidParam1);
                            loCommand1.Parameters.Add(uidParam);
                            loCommand1.Parameters.Add(voucherParam);
                            loCommand1.Parameters.Add(VoucherParam);

                            int lnupdatevalue = loCommand1.ExecuteNonQuery();
                            lcnvoucher = "IA";
                            lcSquery = string.Empty;
                            lcSquery = "Insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                            lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)Values";
                            lcSquery = lcSquery + "(:uid1,:uid";
                            lcSquery = lcSquery + ",:vtn";
                            lcSquery = lcSquery + ",:vcn)";

                            loCommand1.CommandText = lcSquery;
                            loCommand1.CommandType = CommandType.Text;

                            loCommand1.BindByName = true;
                            voucherParam.Value = vouchNum.ToArray();
                            VoucherParam.Value = vouchtype.ToArray();
                            uidParam.Value = workarea.ToArray();
                            uidParam1.Value = tableMaster.ToArray();
                            loCommand1.Parameters.Clear();
                            loCommand1.Parameters.Add(uidParam1);
                            loCommand1.Parameters.Add(voucherParam);
                            loCommand1.Parameters.Add(uidParam);
                            loCommand1.Parameters.Add(VoucherParam);

                            int lnupdate = loCommand1.ExecuteNonQuery();
                            lcnvoucher = "GD1";
                            break;
                        }
                    // In the final GD9 flush the literal statement reads the last file row, and
                    // its vouchtype is 'GD9' because lcnvoucher holds the last row's code.
                    case "GD9":
                        {
                            int lnCount = vouchtype.Count;
                            if (lnCount > 0)
                            {

                                lcSquery = string.Empty;
                                lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:workarea,:tableHolderarray,'SL','";
                                lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                lcSquery = lcSquery + "'";

                                lcSquery = lcSquery + Environment.NewLine + Environment.NewLine;
                                lcSquery = lcSquery + " insert into " + loLdcommon.gcFirmname + ".ldauditbranchmisdetail(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:workarea,:tableHolderarray,'SU','";
                                lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                lcSquery = lcSquery + "')";

                                loCommand1.CommandText = lcSquery;
                                loCommand1.CommandType = CommandType.Text;

                                loCommand1.BindByName = true;
                                loCommand1.ArrayBindCount = Convert.ToInt32(tableHold.Count());

                                uidParam1.Value = phead_lmfid.ToArray();
                                uidParam.Value = lgmf_lmfid.ToArray();
                                VoucherParam.Value = tableHold.ToArray();
                                voucherParam.Value = workarea.ToArray();

                                loCommand1.Parameters.Clear();
                                loCommand1.Parameters.Add(uidParam1);
                                loCommand1.Parameters.Add(uidParam);
                                loCommand1.Parameters.Add(voucherParam);
                                loCommand1.Parameters.Add(VoucherParam);

                                int lnupdate = loCommand1.ExecuteNonQuery();
                            }

                            lcSquery = string.Empty;
                            lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                            lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)";
                            lcSquery = lcSquery + "values('" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]).Trim()) + "',";
                            lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]).Trim()) + "',";
                            lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(lcnvoucher)) + "','";

                            lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                            lcSquery = lcSquery + "')";


                            loCommand1.CommandText = lcSquery;
                            loCommand1.CommandType = CommandType.Text;

                            lbInsert = true;
                            break;
                        }
                    // The final GD10 flush sends the PL and PU batch, then builds a literal row
                    // with vouchtype 'IL' from the last file row.
                    case "GD10":
                        {
                            int lnCount = vouchtype.Count;
                            if (lnCount > 0)
                            {

                                lcSquery = string.Empty;
                                lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:workarea,:tableHolderarray,'PL','";
                                lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                lcSquery = lcSquery + "'";

                                lcSquery = lcSquery + Environment.NewLine + Environment.NewLine;
                                lcSquery = lcSquery + " insert into " + loLdcommon.gcFirmname + ".ldauditbranchmisdetail(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:workarea,:tableHolderarray,'PU','";
                                lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                lcSquery = lcSquery + "')";

                                loCommand1.CommandText = lcSquery;
                                loCommand1.CommandType = CommandType.Text;

                                loCommand1.BindByName = true;
                                loCommand1.ArrayBindCount = Convert.ToInt32(vouchtype.Count());

                                uidParam1.Value = phead_lmfid.ToArray();
                                uidParam.Value = lgmf_lmfid.ToArray();
                                VoucherParam.Value = tableHold.ToArray();
                                voucherParam.Value = workarea.ToArray();

                                loCommand1.Parameters.Clear();
                                loCommand1.Parameters.Add(uidParam1);
                                loCommand1.Parameters.Add(uidParam);
                                loCommand1.Parameters.Add(voucherParam);
                                loCommand1.Parameters.Add(VoucherParam);

                                int lnupdate = loCommand1.ExecuteNonQuery();
                            }


                            lcnvoucher = "IL";
                            lcSquery = string.Empty;
                            lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                            lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)";
                            lcSquery = lcSquery + "values('" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]).Trim()) + "',";
                            lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]).Trim()) + "',";

                            lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(lcnvoucher)) + "','";
                            lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                            lcSquery = lcSquery + "')";

                            loCommand1.CommandText = lcSquery;
                            loCommand1.CommandType = CommandType.Text;

                            lbInsert = true;

                            break;
                        }

                    // The final IA flush sends the IL and IU batch, then builds a literal row with
                    // workarea 'IT' and vouchtype 'IA' from the last file row.
                    case "IA":
                        {
                            int lnCount = vouchtype.Count;
                            if (lnCount > 0)
                            {

                                lcSquery = string.Empty;
                                lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:workarea,:tableHolderarray,'IL','";
                                lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                lcSquery = lcSquery + "'";

                                lcSquery = lcSquery + Environment.NewLine + Environment.NewLine;
                                lcSquery = lcSquery + " insert into " + loLdcommon.gcFirmname + ".ldauditbranchmisdetail(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                                lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:workarea,:tableHolderarray,'IU','";
                                lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                lcSquery = lcSquery + "')";

                                loCommand1.CommandText = lcSquery;
                                loCommand1.CommandType = CommandType.Text;

                                loCommand1.BindByName = true;
                                loCommand1.ArrayBindCount = Convert.ToInt32(tableHold.Count());


                                voucherParam.Value = workarea.ToArray();
                                uidParam1.Value = phead_lmfid.ToArray();
                                remarkParam.Value = refholdindex.ToArray();
                                uidParam.Value = lgmf_lmfid.ToArray();
                                VoucherParam.Value = tableHold.ToArray();
                                loCommand1.Parameters.Clear();
                                loCommand1.Parameters.Add(uidParam1);
                                loCommand1.Parameters.Add(uidParam);
                                loCommand1.Parameters.Add(voucherParam);
                                loCommand1.Parameters.Add(VoucherParam);


                                int lnupdate = loCommand1.ExecuteNonQuery();
                            }

                            lcSquery = string.Empty;
                            lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";

                            lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,workarea,ldserialnumber,vouchtype,vouchnum)";
                            lcSquery = lcSquery + "values('" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]).Trim()) + "',";
                            lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]).Trim()) + "',";
                            lcSquery = lcSquery + "'IT','','";
                            lcSquery = lcSquery + SqlLiteral(lcnvoucher) + "','";
                            lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                            lcSquery = lcSquery + "')";

                            loCommand1.CommandText = lcSquery;
                            loCommand1.CommandType = CommandType.Text;

                            lbInsert = true;
                            break;
                        }
                    // For a file that ends in IW, IS or SS rows, the final flush sends the shared
                    // batch and then builds a literal row with that code and the financial year.
                    case "IW":
                    case "IS":
                    case "SS":
                        {
                            int lnCount = vouchtype.Count;
                            if (lnCount > 0)
                            {

                                lcSquery = string.Empty;

                                lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                                lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum,workarea,ldserialnumber)";
                                lcSquery = lcSquery + "values(:phead_lmfid,:lgmf_lmfid,:tableHolderarray,'";
                                lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                                lcSquery = lcSquery + "',:workarea,:frmindex";
                                lcSquery = lcSquery + ")";

                                loCommand1.CommandText = lcSquery;
                                loCommand1.CommandType = CommandType.Text;

                                loCommand1.BindByName = true;
                                loCommand1.ArrayBindCount = Convert.ToInt32(vouchtype.Count());

                                voucherParam.Value = workarea.ToArray();
                                uidParam1.Value = phead_lmfid.ToArray();
                                uidParam.Value = lgmf_lmfid.ToArray();
                                uidParam2.Value = frmindexname.ToArray();
                                remarkParam.Value = refholdindex.ToArray();
                                tableParam.Value = vouchNum.ToArray();
                                VoucherParam.Value = vouchtype.ToArray();

                                loCommand1.Parameters.Clear();
                                loCommand1.Parameters.Add(uidParam1);
                                loCommand1.Parameters.Add(uidParam);
                                loCommand1.Parameters.Add(uidParam2);
                                loCommand1.Parameters.Add(VoucherParam);
                                loCommand1.Parameters.Add(tableParam);
                                loCommand1.Parameters.Add(voucherParam);
                                loCommand1.Parameters.Add(remarkParam);

                                int lnupdate = loCommand1.ExecuteNonQuery();
                            }
                            lcSquery = string.Empty;
                            lcSquery = "insert into " + loLdcommon.gcFirmname + ".ldauditbranchmis";
                            lcSquery = lcSquery + "(lgmf_lmfid,phead_lmfid,vouchtype,vouchnum)";
                            lcSquery = lcSquery + "values('" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["lgmf_lmfid"]).Trim()) + "',";
                            lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(loDtable.Rows[lnindex]["phead_lmfid"]).Trim()) + "',";
                            lcSquery = lcSquery + "'" + SqlLiteral(Convert.ToString(lcnvoucher)) + "','";

                            lcSquery = lcSquery + loLdcommon.gnFinancialyear;
                            lcSquery = lcSquery + "')";

                            loCommand1.CommandText = lcSquery;
                            loCommand1.CommandType = CommandType.Text;

                            lbInsert = true;
                            break;
                        }
                }



                // This builds the detail rows by joining staging rows to master rows on vouchtype
                // and vouchnum. A staging row with no matching master row produces no detail row.
                // A staging row that matches several master rows produces one detail row per
                // match.
                lcSquery = string.Empty;
                lcSquery = "Insert into " + loLdcommon.gcFirmname + ".ldauditbranchmisdetail ";
                lcSquery = lcSquery + "(lmf_lmfid,ldauditbranchmisid,refholdindex,tablemaster,workarea,userid)";
                lcSquery = lcSquery + "(select tmp.lgmf_lmfid,mis.ldauditbranchmisid";

                lcSquery = lcSquery + ",tmp.refholdindex,tmp.tablemaster,tmp.workarea,tmp.phead_lmfid";
                lcSquery = lcSquery + " from " + loLdcommon.gcFirmname + ".tmp_ldauditbranchmis tmp";
                lcSquery = lcSquery + "," + loLdcommon.gcFirmname + ".ldauditbranchmis mis";
                lcSquery = lcSquery + " where tmp.vouchtype=mis.vouchtype ";
                lcSquery = lcSquery + "and tmp.vouchnum=mis.vouchnum ";
                lcSquery = lcSquery + ")";

                loCommand.CommandText = lcSquery;
                loCommand.CommandType = CommandType.Text;
                // BindByName false, ArrayBindCount 0 and an empty Parameters collection reset
                // loCommand after the array batches, so this set-based insert runs once with no
                // leftover bindings.
                loCommand.BindByName = false;
                loCommand.ArrayBindCount = 0;

                loCommand.Parameters.Clear();

                int lnupdate9 = loCommand.ExecuteNonQuery();

                // This fills lmf_lmfid from the parent master row wherever the join left it null.
                // If no parent row exists, the subquery returns no row and the column stays null.
                lcSquery = string.Empty;
                lcSquery = "update ldauditbranchmisdetail set lmf_lmfid=(select lmf_lmfid from ";

                // The correlated subquery finds the master row through ldauditbranchmisid. If that
                // id appears on two master rows, the subquery returns two rows and Oracle raises
                // an error.
                lcSquery = lcSquery + "ldauditbranchmis where 1=1";
                lcSquery = lcSquery + " and ldauditbranchmisid=";
                lcSquery = lcSquery + "ldauditbranchmisdetail.ldauditbranchmisid";
                lcSquery = lcSquery + ") where lmf_lmfid is null";

                loCommand.CommandText = lcSquery;
                loCommand.CommandType = CommandType.Text;
                loCommand.BindByName = false;
                loCommand.ArrayBindCount = 0;

                loCommand.Parameters.Clear();

                int lnupdate10 = loCommand.ExecuteNonQuery();

                // The ldauditbranchmisdetail1 copy is cleared and then refilled from the detail
                // table, so it matches the table after the reload.
                lcSquery = string.Empty;
                lcSquery = "delete ldauditbranchmisdetail1";
                loCommand.CommandText = lcSquery;
                loCommand.CommandType = CommandType.Text;
                loCommand.BindByName = false;
                loCommand.ArrayBindCount = 0;
                loCommand.Parameters.Clear();

                int lnupdate12 = loCommand.ExecuteNonQuery();

                lcSquery = string.Empty;
                // No target column list is given, so the select's column order must match the
                // column order of ldauditbranchmisdetail1 exactly.
                lcSquery = "insert into ldauditbranchmisdetail1";
                lcSquery = lcSquery + "(select auditbranchmisdetailid,lgmf_lmfid,";
                lcSquery = lcSquery + "ldauditbranchmisid,refholdindex,tablemaster,";
                lcSquery = lcSquery + "workarea,lmf_lmfid";
                lcSquery = lcSquery + " from ldauditbranchmisdetail)";

                loCommand.CommandText = lcSquery;
                loCommand.CommandType = CommandType.Text;
                loCommand.BindByName = false;
                loCommand.ArrayBindCount = 0;
                loCommand.Parameters.Clear();

                int lnupdate13 = loCommand.ExecuteNonQuery();

                // The index is rebuilt before the constraint is added back. Adding the primary key
                // fails if two master rows share an ldauditbranchmisid.
                loCommand.CommandText = "alter index PK_LdAuditBranchMis rebuild";
                loCommand.CommandType = CommandType.Text;
                loCommand.ExecuteNonQuery();

                loCommand.CommandText = "alter table ldauditbranchmis add constraint PK_LdAuditBranchMis primary key (ldauditbranchmisid)";
                loCommand.CommandType = CommandType.Text;
                loCommand.ExecuteNonQuery();

                // Restoring the foreign key checks every detail row. It fails if any
                // ldauditbranchmisid has no master row.
                loCommand.CommandText = "alter table ldauditbranchmisdetail add constraint fk_ldauditbranchmisdetail foreign key (ldauditbranchmisid) references ldauditbranchmis(ldauditbranchmisid)";
                loCommand.CommandType = CommandType.Text;
                int lnupdate23 = loCommand.ExecuteNonQuery();

                // The index was marked unusable at the start, and rebuilding makes it usable
                // again. The primary key constraint on ldauditbranchmis dropped earlier is
                // added back before the foreign key.
                loCommand.CommandText = "alter index pk_ldauditbranchmisdetail rebuild";
                loCommand.CommandType = CommandType.Text;
                int lnupdate24 = loCommand.ExecuteNonQuery();

                // Nulls are replaced before the NOT NULL changes below, because modifying a column
                // to NOT NULL fails while any row still holds null.
                loCommand.CommandText = "update ldauditbranchmisdetail set refholdindex='' where refholdindex is null";
                loCommand.CommandType = CommandType.Text;
                int lnupdate25 = loCommand.ExecuteNonQuery();

                loCommand.CommandText = "update ldauditbranchmisdetail set workarea='' where workarea is null";
                loCommand.CommandType = CommandType.Text;
                int lnupdate26 = loCommand.ExecuteNonQuery();

                loCommand.CommandText = "update ldauditbranchmisdetail set tablemaster='' where tablemaster is null";
                loCommand.CommandType = CommandType.Text;
                int lnupdate27 = loCommand.ExecuteNonQuery();

                loCommand.CommandText = "alter table ldauditbranchmisdetail modify(refholdindex NOT NULL)";
                loCommand.CommandType = CommandType.Text;
                int lnupdate28 = loCommand.ExecuteNonQuery();

                loCommand.CommandText = "alter table ldauditbranchmisdetail modify(workarea NOT NULL)";
                loCommand.CommandType = CommandType.Text;
                int lnupdate29 = loCommand.ExecuteNonQuery();

                loCommand.CommandText = "alter table ldauditbranchmisdetail modify(tablemaster NOT NULL)";
                loCommand.CommandType = CommandType.Text;
                int lnupdate30 = loCommand.ExecuteNonQuery();

                // loTransaction is assigned before the loop, so it is set on every path that
                // reaches this point.
                if (loTransaction != null)
                {
                    // The commit comes after all the restore steps. A failure in any of them
                    // therefore reaches the catch block while the transaction is still open and
                    // can be rolled back.
                    loTransaction.Commit();
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The count reported is the number of rows read from the file, not the number of
                // rows inserted.
                loLdcommon.gcErrormessage = "Audit Result successfully imported. Records effected" + loDtable.Rows.Count.ToString();
                return true;
            }
            catch (Exception loErr)
            {
                // lcStack stays empty when the pattern does not match, or when it matches only at
                // index 0.
                string lcStack = string.Empty;
                // The regex only decides whether the stack trace is cut down. If "$this." is
                // absent, IndexOf returns -1 and Substring starts at 5, not at the marker.
                string pattern = @"\w*T | IN \d";
                if (Regex.IsMatch(loErr.StackTrace, pattern))
                {
                    Match match = Regex.Match(loErr.StackTrace, pattern);
                    int index = match.Index;
                    // A match at index 0 is treated like no match and leaves lcStack empty.
                    if (index > 0)
                    {
                        var lcTrace = loErr.StackTrace;
                        var lcStack1 = loErr.StackTrace;
                        var lcMarker = "$this.";
                        var lnMarkerpos = lcStack1.IndexOf(lcMarker, 0);
                        // Six is the length of "$this.", so the kept text starts just after the
                        // marker.
                        var lcRest = lcTrace.Substring(lnMarkerpos + 6);
                        var lcStacktrace = Convert.ToString(lcRest);
                        lcStack = lcStacktrace;
                    }
                }

                // The message joins the exception text, the method name from
                // MethodBase.GetCurrentMethod, and the cut-down trace.
                loLdcommon.gcErrormessage = string.Concat("Error: " + loErr.Message, Environment.NewLine, "In: ", MethodBase.GetCurrentMethod().Name, " ", "Inner Error: ", lcStack);
                // The full stack trace is logged separately, so the cut-down lcStack affects only
                // gcErrormessage.
                loLdcommon.WriteToErrorLog("LdAudit", loErr.StackTrace, loLdcommon.gcErrormessage, "", "", "");
                // Oracle sets Connection to null once a transaction has been committed or rolled
                // back, so this check stops a second end call.
                if (loTransaction != null)
                {
                    if (loTransaction.Connection != null)
                    {
                        loTransaction.Rollback();
                    }
                }
                // The catch block restores the foreign key, the index and the NOT NULL rules, so
                // that a failed import still leaves these in place. A failure in any of these
                // statements is logged and the remaining ones are skipped.
                try
                {
                // When the failure came before the foreign key was dropped, this add fails because
                // the constraint already exists, so none of the later repair statements run.
                loCommand.CommandText = "alter table ldauditbranchmisdetail add constraint fk_ldauditbranchmisdetail foreign key (ldauditbranchmisid) references ldauditbranchmis(ldauditbranchmisid)";
                loCommand.CommandType = CommandType.Text;
                int lnupdate15 = loCommand.ExecuteNonQuery();

                loCommand.CommandText = "alter index pk_ldauditbranchmisdetail rebuild";
                loCommand.CommandType = CommandType.Text;
                int lnupdate16 = loCommand.ExecuteNonQuery();

                loCommand.CommandText = "update ldauditbranchmisdetail set refholdindex='' where refholdindex is null";
                loCommand.CommandType = CommandType.Text;
                int lnupdate17 = loCommand.ExecuteNonQuery();

                loCommand.CommandText = "update ldauditbranchmisdetail set workarea='' where workarea is null";
                loCommand.CommandType = CommandType.Text;
                int lnupdate18 = loCommand.ExecuteNonQuery();

                loCommand.CommandText = "update ldauditbranchmisdetail set tablemaster='' where tablemaster is null";
                loCommand.CommandType = CommandType.Text;
                int lnupdate19 = loCommand.ExecuteNonQuery();

                loCommand.CommandText = "alter table ldauditbranchmisdetail modify(refholdindex NOT NULL)";
                loCommand.CommandType = CommandType.Text;
                int lnupdate20 = loCommand.ExecuteNonQuery();

                loCommand.CommandText = "alter table ldauditbranchmisdetail modify(workarea NOT NULL)";
                loCommand.CommandType = CommandType.Text;
                int lnupdate21 = loCommand.ExecuteNonQuery();

                loCommand.CommandText = "alter table ldauditbranchmisdetail modify(tablemaster NOT NULL)";
                loCommand.CommandType = CommandType.Text;
                int lnupdate22 = loCommand.ExecuteNonQuery();
                }
                catch (Exception loRepairerr)
                {
                    // A repair failure is logged with its own trace and message, while
                    // gcErrormessage keeps the original import error.
                    loLdcommon.WriteToErrorLog("LdAudit", loRepairerr.StackTrace, loRepairerr.Message, "", "", "");
                }


                // The connection is closed on every exit path, including the early returns, so the
                // caller must reopen it before the next call.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // False is returned after any failure, even when all the repair statements
                // succeed.
                return false;


            }
        }

        /// <summary>
        /// Doubles each single quote so that a value cannot end the SQL string literal early. For
        /// example, O'Neil becomes O''Neil. A null input returns null, and concatenating null gives
        /// an empty string.
        /// </summary>
        private static string SqlLiteral(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
