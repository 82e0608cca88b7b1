/*
 * Cancels a batch of institutional contracts by running UPDATE statements on the Contract and
 * Permit tables inside one Oracle transaction on the shared connection dcLib.gcConn. Each input
 * row is copied into parallel per-column lists, which become arrays bound to named Oracle
 * parameters, so a single ExecuteNonQuery applies a statement once per input row. tnClearingmethod
 * selects which statement set runs, and value 0 also writes a history entry through
 * dalLDClassLibrary first. On success the transaction is committed and 99 is returned; on an
 * exception it is rolled back and the method either throws or returns 0.
 */
using System;
using Model;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using System.Linq;


namespace DAL
{
    public partial class dalInstitutionalsummary : DAL.DalDispose
    {

        /// <summary>
        /// Returns 99 only when the commit is reached, and 0 when an exception is caught and not
        /// rethrown. tnZoomMenuUniqueID is used only for the history entry, and tnClearingmethod 0
        /// selects the first branch while any other value selects the else branch.
        /// </summary>
        public int ContractCancel(List<Model.Institutionalsumm> mListContractcancel, int tnZoomMenuUniqueID, int tnClearingmethod)
        {
            int lnStatus = 0;
            DbCommand loCommand = null;
            string lcQuery = string.Empty;
            OracleTransaction luntran = null;
            // One command object serves every statement; its CommandText and Parameters are
            // replaced before each execution.
            OracleCommand cmd = dcLib.gcConn.CreateCommand();

            try
            {
                // These lists are filled in step by one loop, so element k of each list comes from
                // mListContractcancel[k] and all lists end with the same length, which array
                // binding requires.
                List<string> lcClientCodeLst = new List<string>();
                List<string> lcExchangeLst = new List<string>();
                List<string> lcBookLst = new List<string>();
                List<Int64> lnVallanLst = new List<Int64>();
                List<int> lnContractLst = new List<int>();
                List<string> lcScripLst = new List<string>();
                List<int> lnProdLst = new List<int>();
                List<string> lcBuySell = new List<string>();
                List<int> lnLots = new List<int>();
                List<int> lnBlock = new List<int>();
                List<string> lcCTCLID = new List<string>();
                List<int> lnMark = new List<int>();

                // Parameters are created once and reused by both branches. The names carry a
                // leading colon and are matched to placeholders by name because BindByName is set
                // below. The "1"-suffixed ones get the same arrays as their unsuffixed
                // counterparts, and lclnVallan shares the name ":pnVallan" with lnVallan.
                OracleParameter lcExchange = new OracleParameter(":pcExchange", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lcBook = new OracleParameter(":pcBook", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lnVallan = new OracleParameter(":pnVallan", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter lcClientCode = new OracleParameter(":pcClientcode", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lcSegment = new OracleParameter(":pcSegment", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter lcScripCode = new OracleParameter(":pcSCripcode", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lnContract = new OracleParameter(":pnContract", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lnProduct = new OracleParameter(":pnProduct", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter lcBuySel = new OracleParameter(":pcBuysell", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lnLot = new OracleParameter(":pnInstitutionlot", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter lnBlockdeal = new OracleParameter(":pnBlockdeal", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter clctlid = new OracleParameter(":pcCTCLID", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lnInstMark = new OracleParameter(":pnMark", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter lclnVallan = new OracleParameter(":pnVallan", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter lcClientCode1 = new OracleParameter(":pcClientcode1", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lnLot1 = new OracleParameter(":pnInstitutionlot1", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter lnBlockdeal1 = new OracleParameter(":pnBlockdeal1", OracleDbType.NChar, ParameterDirection.Input);
                OracleParameter lcScripCode1 = new OracleParameter(":pcScripcode1", OracleDbType.Char, ParameterDirection.Input);
                OracleParameter lnContract1 = new OracleParameter(":pnContract1", OracleDbType.Char, ParameterDirection.Input);


                // The transaction opened here is the one the catch block rolls back, so every
                // update made below is undone together on failure.
                luntran = dcLib.gcConn.BeginTransaction();
                cmd.Connection = dcLib.gcConn;

                // A value that Convert.ToInt64 or Convert.ToInt32 cannot parse throws here, before
                // any statement runs, and control passes to the catch.
                for (int i = 0; i <= mListContractcancel.Count - 1; i++)
                {
                    // Character keys are right-padded to fixed widths so they match blank-padded
                    // CHAR columns: client code to 10, exchange to 4, book type to 2 and ELTALIO id
                    // to 16. For example, a client code of "AB12" is sent as "AB12" followed by
                    // six spaces. PadRight never shortens a longer value.
                    lcClientCodeLst.Add(Convert.ToString(mListContractcancel[i].icClientcode).PadRight(10, ' '));
                    lcExchangeLst.Add(Convert.ToString(mListContractcancel[i].icExchCode).PadRight(4, ' '));
                    lcBookLst.Add(Convert.ToString(mListContractcancel[i].icBooktypecode).PadRight(2, ' '));
                    // Vallan is kept as Int64, while contract, product, lot, block deal and mark
                    // are converted to Int32.
                    lnVallanLst.Add(Convert.ToInt64(mListContractcancel[i].inVallan));
                    lnContractLst.Add(Convert.ToInt32(mListContractcancel[i].icContract));
                    lcScripLst.Add(Convert.ToString(mListContractcancel[i].icScripcode));
                    lnProdLst.Add(Convert.ToInt32(mListContractcancel[i].inProductcode));
                    lcBuySell.Add(Convert.ToString(mListContractcancel[i].icBuysell));
                    lnLots.Add(Convert.ToInt32(mListContractcancel[i].inInstitutionlot));
                    lnBlock.Add(Convert.ToInt32(mListContractcancel[i].inBlockdeal));
                    lcCTCLID.Add(Convert.ToString(mListContractcancel[i].cCTCLterminalid).PadRight(16, ' '));
                    lnMark.Add(Convert.ToInt32(mListContractcancel[i].inInstMark));
                }
                // With an empty input list every statement is skipped, yet the empty transaction
                // is still committed and 99 returned.
                if (lcClientCodeLst.Count > 0)
                {
                    cmd.CommandType = CommandType.Text;
                    // lcQuery is still the empty string at this point; each branch builds its own
                    // text and reassigns CommandText before executing.
                    cmd.CommandText = lcQuery;
                    cmd.Transaction = luntran;
                    cmd.BindByName= true;
                    // ArrayBindCount makes each ExecuteNonQuery run the statement once per array
                    // element; with 3 input rows, each update runs 3 times, row k taking element k
                    // of every bound array.
                    cmd.ArrayBindCount = lcClientCodeLst.Count();
                    lcClientCode.Value = lcClientCodeLst.ToArray();
                    lcExchange.Value = lcExchangeLst.ToArray();
                    lcBook.Value = lcBookLst.ToArray();
                    lnVallan.Value = lnVallanLst.ToArray();
                    lcScripCode.Value = lcScripLst.ToArray();
                    lcBuySel.Value = lcBuySell.ToArray();
                    lnContract.Value = lnContractLst.ToArray();
                    lnLot.Value = lnLots.ToArray();
                    lnBlockdeal.Value = lnBlock.ToArray();
                    clctlid.Value = lcCTCLID.ToArray();
                    lnProduct.Value = lnProdLst.ToArray();
                    // The segment parameter receives the product-code array, so Series is compared
                    // with the same values as ProductType.
                    lcSegment.Value = lnProdLst.ToArray();
                    lnContract1.Value = lnContractLst.ToArray();
                    lcClientCode1.Value = lcClientCodeLst.ToArray();
                    lnLot1.Value = lnLots.ToArray();
                    lnBlockdeal1.Value = lnBlock.ToArray();
                    lcScripCode1.Value = lcScripLst.ToArray();
                    lnInstMark.Value = lnMark.ToArray();
                    lclnVallan.Value = lnVallanLst.ToArray();

                    if (tnClearingmethod == 0)
                    {
                        dalLDClassLibrary objLDClassLibrary = new dalLDClassLibrary(this.CurrUserObj);
                        // The history text uses only the first row's exchange, book, vallan and
                        // contract; with several rows, the later rows do not appear in it.
                        objLDClassLibrary.OptionHistory("Auto admin", "Contract  for" + lcExchangeLst[0] + "  " + lcBookLst[0] + " " + Convert.ToString(lnVallanLst[0]) + "  " + lnContractLst[0].ToString() + "", tnZoomMenuUniqueID, "", "", "", 0, true, 1);

                        // Sets BuySell, zeroes Rate and ActualRate and sets QuantityTraded from
                        // :pnQty. The filter limits the update to rows with InstrumentType 'FS',
                        // CharField3 'Y' and Explode 0. The firm number is concatenated into the
                        // text rather than bound.
                        lcQuery = "Update Contract  set BuySell=" + ":pcBuysell " + " , Rate=0 , ActualRate=0, QuantityTraded=" + ":pnQty ";
                        lcQuery = lcQuery + " where Exchange=" + ":pcExchange" + " and Booktype=" + ":pcBook" + " and InstrumentType='FS' " + "and Vallan=" + ":pnVallan";
                        lcQuery = lcQuery + " and Contract=" + ":pnContract" + " and SCRIPCODE=" + ":pcScripcode" + " and   Client1=" + ":pcClientcode" + "  and CharField3 = 'Y'";
                        lcQuery = lcQuery + " and Explode=0  and Series =" + ":pcSegment" + "  and ProductType=" + ":pnProduct" + "  and InstitutionLot=" + ":pnInstitutionlot";
                        lcQuery = lcQuery + " and BlockDeal =" + ":pnBlockdeal" + " and CTCLID=" + ":pcCTCLID" + " and BuySell= " + ":pcBuysell";
                        lcQuery = lcQuery + " and Firmnumber=" + dcLib.gcFirmnumber + "";

                        cmd.CommandText = lcQuery;
                        // Clearing first means the collection holds only the parameters added for
                        // this statement and none left over from an earlier one.
                        cmd.Parameters.Clear();

                        // Because BindByName is on, the order of these Add calls does not have to
                        // follow the placeholder order in the text.
                        cmd.Parameters.Add(lcExchange);
                        cmd.Parameters.Add(lcBook);
                        cmd.Parameters.Add(lnVallan);
                        cmd.Parameters.Add(lnContract);
                        cmd.Parameters.Add(lcScripCode);
                        cmd.Parameters.Add(lcClientCode);
                        cmd.Parameters.Add(lnProduct);
                        cmd.Parameters.Add(lnLot);
                        cmd.Parameters.Add(lnBlockdeal);



                        cmd.ExecuteNonQuery();
                        // Zeroes QuantityTraded and sets CharField1 to an empty literal on Permit
                        // rows where CharField1 is 'Y', so the same Permit rows no longer match on
                        // a second run.
                        lcQuery = "Update Permit  Set QuantityTraded=0,CharField1='" + "'" + "";
                        lcQuery = lcQuery + " WHERE EXCHANGE =" + ":pcExchange" + " AND BOOKTYPE=" + ":pcBook" + " AND VALLAN=" + ":pnVallan" + " AND CONTRACT=" + ":pnContract";
                        lcQuery = lcQuery + " AND SCRIPCODE=" + ":pcScripcode" + " and CHARFIELD1 = 'Y'  and  CLIENT1=" + ":pcClientcode" + "";
                        lcQuery = lcQuery + " and FIRMNUMBER =" + dcLib.gcFirmnumber + "";
                        cmd.CommandText = lcQuery;
                        cmd.Parameters.Clear();

                        cmd.Parameters.Add(lcExchange);
                        cmd.Parameters.Add(lcBook);
                        cmd.Parameters.Add(lnVallan);
                        cmd.Parameters.Add(lcClientCode);
                        cmd.Parameters.Add(lcScripCode);
                        cmd.Parameters.Add(lnContract);
                        cmd.ExecuteNonQuery();


                    }
                    else
                    {
                        // In this branch the filter matches SETTTYPE 'FI' and compares Vdt, not
                        // Contract, with the contract array; the remaining conditions repeat those
                        // of the first branch.
                        lcQuery = lcQuery + " WHERE FIRMNUMBER=(Select Companynumber From reference Where Serialkey=1)";

                        lcQuery = lcQuery + " where Exchange=" + ":pcExchange" + " and Booktype=" + ":pcBook" + " and SETTTYPE='FI' and " + "and Vallan=" + ":pnVallan";
                        lcQuery = lcQuery + " and Vdt=" + ":pnContract" + " and Scripcode=" + ":pcScripcode" + " and   Client1=" + ":pcClientcode" + "  and CharField3 = 'Y'";
                        lcQuery = lcQuery + " and Series =" + ":pcSegment" + "  and ProductType=" + ":pnProduct" + "  and InstitutionLot=" + ":pnInstitutionlot";
                        lcQuery = lcQuery + " and BlockDeal =" + ":pnBlockdeal" + " and CTCLID=" + ":pcCTCLID" + " and BuySell= " + ":pcBuysell";
                        lcQuery = lcQuery + " and Firmnumber=" + dcLib.gcFirmnumber + "";

                        cmd.CommandText = lcQuery;
                        cmd.Parameters.Clear();


                        // This branch also adds the segment, mark and "1"-suffixed parameters,
                        // each carrying the same per-row arrays as in the first branch.
                        cmd.Parameters.Add(lcExchange);
                        cmd.Parameters.Add(lcBook);
                        cmd.Parameters.Add(lnVallan);
                        cmd.Parameters.Add(lnContract);
                        cmd.Parameters.Add(lcScripCode);
                        cmd.Parameters.Add(lcClientCode);
                        cmd.Parameters.Add(lcSegment);
                        cmd.Parameters.Add(lnProduct);
                        cmd.Parameters.Add(lnLot);
                        cmd.Parameters.Add(lnBlockdeal);
                        cmd.Parameters.Add(lnInstMark);
                        cmd.Parameters.Add(lcClientCode1);
                        cmd.Parameters.Add(lcScripCode1);
                        cmd.Parameters.Add(lnLot1);
                        cmd.Parameters.Add(lnBlockdeal1);
                        cmd.Parameters.Add(lnContract1);
                        cmd.Parameters.Add(lclnVallan);



                        cmd.ExecuteNonQuery();
                        // The Permit text is the same as in the first branch, but the bound set
                        // here adds mark, product and CTCLID and leaves out lnContract.
                        lcQuery = "Update Permit  Set QuantityTraded=0,CharField1='" + "'" + "";
                        lcQuery = lcQuery + " WHERE EXCHANGE =" + ":pcExchange" + " AND BOOKTYPE=" + ":pcBook" + " AND VALLAN=" + ":pnVallan" + " AND CONTRACT=" + ":pnContract";
                        lcQuery = lcQuery + " AND SCRIPCODE=" + ":pcScripcode" + " and CHARFIELD1 = 'Y'  and  CLIENT1=" + ":pcClientcode" + "";
                        lcQuery = lcQuery + " and FIRMNUMBER =" + dcLib.gcFirmnumber + "";
                        cmd.CommandText = lcQuery;
                        cmd.Parameters.Clear();

                        cmd.Parameters.Add(lcExchange);
                        cmd.Parameters.Add(lcBook);
                        cmd.Parameters.Add(lnVallan);
                        cmd.Parameters.Add(lnInstMark);
                        cmd.Parameters.Add(lcClientCode);
                        cmd.Parameters.Add(lcScripCode);
                        cmd.Parameters.Add(lnProduct);
                        cmd.Parameters.Add(clctlid);
                        cmd.ExecuteNonQuery();
                    }


                }
                // The commit makes all updates for all rows permanent together; any execution that
                // throws earlier leaves none of them applied.
                luntran.Commit();
                // After the commit the transaction object is disposed and the field cleared.
                if (luntran != null)
                {
                    luntran.Dispose();
                    luntran = null;
                }
                // 99 is the success code returned to the caller; any other outcome leaves 0 or
                // throws.
                lnStatus = 99;
            }
            catch (Exception lopErr)
            {
                // The rollback undoes every update this call made. ErrorHelper.HasError then
                // checks the message text: when it returns true, a new exception carrying
                // gcErrormessage is thrown without the original attached; otherwise the error is
                // swallowed and 0 is returned.
                luntran.Rollback();
                if (DAL.ErrorHelper.HasError(lopErr.Message) == true)
                    throw new Exception(this.gcErrormessage);
            }
            finally
            {

                if (loCommand != null) loCommand.Dispose();
            }
            return lnStatus;
        }
    }
}
