/*
 * Runs an optional institutional rate update over contract rows, then builds contract output for
 * them. When tnInstrateupdate is 1, the rows are written as an XML file with schema, and their key
 * fields are joined into OR-connected filter strings. Both go to
 * dalInstitutionalsummary.GetSetinstrateupdate, and under option "I" a successful update may be
 * followed by Bsecustmarkup for rows flagged for brokerage calculation. A failed step throws the
 * error text ErrorHelper finds or returns null. Unless tcOutput is "E", the rows are reloaded
 * through getInstmark and turned into filter strings for MergedContract or derivativescontract,
 * and each call adds one Outputtable to the result.
 */
using System;
using System.Linq;
using System.Data;
using DAL;
using Model;
using System.Collections.Generic;
using System.Dynamic;
namespace BLL
{
    public partial class bllInstitutionalsumm : BllDisposable
    {

        /// <summary>
        /// Returns the list of Outputtable entries. The list is empty when tcOutput is "E", and
        /// null comes back when the update or markup step fails without an error text that
        /// ErrorHelper recognises. tnInstrateupdate, tcOptionname, tcOutput, tnNewformat and
        /// tnClearingmethod choose the path taken here. The ignore switches, sort order, copies,
        /// GST, clear-corp, annexure and summary flags are only passed on to the contract builders.
        /// tcClientfilter and tcScripfilter are overwritten per group on the "P"/"D" path and
        /// appended to on the combined path.
        /// </summary>
        public List<Model.Outputtable> GetInstrateupdate(List<Institutionalsumm> _listcontract, DateTime tdTrandate, string tcOutput, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcScripfilter, int tnPrintbouncedcontract, string tcClientfilter, int tnOnlyfailures, int tnSortorder, int tnInstrateupdate, int tnNewformat, string tcOptionname, Boolean tblasttradedt, int tnNoofCopies, int tnGSTContract, string tcBuysellindicator, int tnEnableclearcorp, bool tlTerminal, bool tlEltalioTerminal, string tcStarttime, string tcEndtime, int tnClearingmethod,int  tnPrintAnnx, int  tnPrintsummary)
        {
            string lcRetVal = string.Empty;
            string result = string.Empty;
            // Collects one Outputtable per generated contract set and is the method's return value
            // on every path that does not throw or return null.
            List<Outputtable> model = new List<Outputtable>();
            clsZipFile lodosfile = new clsZipFile();

            // The rate update runs only when tnInstrateupdate is exactly 1. Any other value goes
            // straight to output generation with the rows as passed in.
            if (tnInstrateupdate == 1)
            {
                // The renames that follow look columns up by the Institutionalsumm property names,
                // so the table built here has to carry those names.
                DataTable liststrtodt = XmlFileWriter.ListToDataTable<Institutionalsumm>(_listcontract);
                // ToUpperInvariant makes the test case-insensitive, so "i" also selects this path.
                // A null tcOptionname throws here.
                if (tcOptionname.ToUpperInvariant().Equals("I"))
                {
                    // Renames the columns to the names written into the XML file. The string
                    // indexer of DataColumnCollection returns null for a name it cannot find, so
                    // setting ColumnName on a missing column throws NullReferenceException. Every
                    // column renamed without a Contains check therefore has to exist in the table.
                    liststrtodt.Columns["icBooktypecode"].ColumnName = "BookTypeCode";
                    liststrtodt.Columns["inProductcode"].ColumnName = "ProductCode";
                    liststrtodt.Columns["inInstMark"].ColumnName = "InstMark";
                    liststrtodt.Columns["icClientcode"].ColumnName = "ClientCode";
                    liststrtodt.Columns["icBooktype"].ColumnName = "BookType";
                    liststrtodt.Columns["inVallan"].ColumnName = "Vallan";
                    liststrtodt.Columns["icScripcode"].ColumnName = "ScripCode";
                    liststrtodt.Columns["icOptiontype"].ColumnName = "OptionType";
                    liststrtodt.Columns["inStrikeprice"].ColumnName = "StrikePrice";
                    liststrtodt.Columns["icBuysell"].ColumnName = "BuySell";
                    liststrtodt.Columns["iBuysellindicator"].ColumnName = "Buy/Sell indicator";
                    // cTerminalid is the only optional column here, so its rename is guarded with
                    // Contains.
                    if (liststrtodt.Columns.Contains("cTerminalid"))
                    {
                        liststrtodt.Columns["cTerminalid"].ColumnName = "Terminal id";
                    }
                    liststrtodt.Columns["clearBookTypecode"].ColumnName = "ClearBookTypeCode";
                    bool hasColumn = liststrtodt.Columns.Contains("iBuysellindicator");
                    if (hasColumn) liststrtodt.Columns["iBuysellindicator"].ColumnName = "BuySell";
                    liststrtodt.Columns["cClearbooktypeoption"].ColumnName = "ClearbookType";

                    if (!liststrtodt.Columns.Contains("cClearbooktypecode"))
                        liststrtodt.Columns["ClearBookTypecode"].ColumnName = "cClearbooktypecode";
                    liststrtodt.Columns["ClearBookType"].ColumnName = "cClearbooktypeoption";
                    liststrtodt.Columns["iGSTcontract"].ColumnName = "IsGSTcontract";

                    if (liststrtodt.Columns.Contains("cTerminalid"))
                    {
                        liststrtodt.Columns["cTerminalid"].ColumnName = "Terminal id";
                    }
                    if (!liststrtodt.Columns.Contains("cClearbooktypecode"))
                        liststrtodt.Columns["clearBookTypecode"].ColumnName = "cClearbooktypecode";
                    liststrtodt.Columns["cClearbooktypeoption"].ColumnName = "cClearbooktypeoption";
                    liststrtodt.Columns["iClearvallan"].ColumnName = "cClearvallan";
                    liststrtodt.Columns["cClearexchcode"].ColumnName = "cClearexchcode";
                    liststrtodt.Columns["bBlanketFlag"].ColumnName = "Prepare with blanket Flg";


                    // The collateral fields are carried into the file under cBdp names, and
                    // cExchOperation is written out as cBdpCmEltalioId.
                    liststrtodt.Columns["cColletralbooktype"].ColumnName = "cBdpBookType";
                    liststrtodt.Columns["cColletralbooktypecode"].ColumnName = "cBdpBookTypeCode";
                    liststrtodt.Columns["nColletralvallan"].ColumnName = "cBdpVallan";
                    liststrtodt.Columns["cScripCode"].ColumnName = "cBdpScripCode";
                    liststrtodt.Columns["cExchCode"].ColumnName = "cBdpExchCode";
                    liststrtodt.Columns["cExchOperation"].ColumnName = "cBdpCmEltalioId";

                    // Builds the file path from the download path plus "\ContractDetails" and a
                    // new GUID, with no extension, so each call writes a separate file.
                    string folderpath = bllBase.getDownloadPath("", false);
                    string filepath = "\\ContractDetails";
                    string str = System.Guid.NewGuid().ToString();
                    var filename = folderpath + filepath + str;


                    // WriteSchema stores the column definitions alongside the rows. The table name
                    // dtInsttitutecontract and the renamed columns therefore travel with the data
                    // to whoever reads the file.
                    liststrtodt.TableName = "dtInsttitutecontract";
                    liststrtodt.WriteXml(filename, XmlWriteMode.WriteSchema);




                    // Two filters are built in step. AddClientxwithCETIEStatus matches rows on
                    // client, scrip and clearing fields, while clientList matches on the renamed
                    // BookTypeCode, ScripCode, ExchCode, Vallan, BookType and ProductCode columns.
                    // Both are plain text passed to GetSetinstrateupdate.
                    var scriplist = string.Empty;
                    var clientList = string.Empty;
                    string AddClientxwithCETIEStatus = string.Empty;

                    // Every row except the last closes its clauses with " ) or ", and the last
                    // closes with " ) ". The clauses therefore form one OR chain with no trailing
                    // operator.
                    for (int row = 0; row <= _listcontract.Count - 1; row++)
                    {
                        if (row != _listcontract.Count - 1)
                        {
                            string strAddClientxwithCETIEStatus = AddClientxwithCETIEStatus;
                             
                                // Each row adds one parenthesised AND group made of client code,
                                // scrip, clearing exchange, clearing vallan, clearing book type
                                // code and product code, all written as quoted text.
                                AddClientxwithCETIEStatus = strAddClientxwithCETIEStatus + (" ( icClientCode ='" + _listcontract[row].icClientcode + "' ");

                            string strAddClientxwithCETIEStatus1 = AddClientxwithCETIEStatus;
                            AddClientxwithCETIEStatus = strAddClientxwithCETIEStatus1 + (" and  icScripCode ='" + _listcontract[row].icScripcode + "' ");

                            string strAddClientxwithCETIEStatus2 = AddClientxwithCETIEStatus;
                            AddClientxwithCETIEStatus = strAddClientxwithCETIEStatus2 + (" and  cClearExchCode ='" + _listcontract[row].cClearexchcode + "' ");

                            string strAddClientxwithCETIEStatus3 = AddClientxwithCETIEStatus;
                            AddClientxwithCETIEStatus = strAddClientxwithCETIEStatus3 + (" and  nClearvallan ='" + _listcontract[row].nClearvallan.ToString() + "' ");

                            string strAddClientxwithCETIEStatus4 = AddClientxwithCETIEStatus;
                            AddClientxwithCETIEStatus = strAddClientxwithCETIEStatus4 + (" and  cClearbooktypecode ='" + _listcontract[row].cClearbooktypecode + "' ");

                            string strAddClientxwithCETIEStatus5 = AddClientxwithCETIEStatus;
                            AddClientxwithCETIEStatus = strAddClientxwithCETIEStatus5 + (" and  nProductcode ='" + _listcontract[row].inProductcode.ToString() + "' ) or ");
                            string strCOMCclientList = clientList;
                            // clientList compares BookTypeCode with the row's client code, then
                            // ScripCode. The remaining fields depend on the clearing method.
                            clientList = strCOMCclientList + " ( BookTypeCode ='" + _listcontract[row].icClientcode + "' ";
                            string strCOMCclientList1 = clientList;
                            clientList = strCOMCclientList1 + " and  ScripCode ='" + _listcontract[row].icScripcode + "' ";
                            // Clearing method 0 uses the trade-side exchange, vallan and book type
                            // code. Any other value uses the clearing exchange, clearing vallan
                            // and clearing book type code in the same columns.
                            if (tnClearingmethod == 0)
                            {
                                string strCOMCclientList2 = clientList;
                                clientList = strCOMCclientList2 + " and  ExchCode ='" + _listcontract[row].icExchCode + "' ";
                                string strCOMCclientList3 = clientList;
                                clientList = strCOMCclientList3 + " and  Vallan ='" + _listcontract[row].inVallan.ToString() + "' ";
                                string strCOMCclientList4 = clientList;
                                clientList = strCOMCclientList4 + " and  BookType ='" + _listcontract[row].icBooktypecode + "' ";
                            }
                            else
                            {
                                string strCOMCclientList5 = clientList;
                                clientList = strCOMCclientList5 + " and  ExchCode ='" + _listcontract[row].cClearexchcode + "' ";
                                string strCOMCclientList6 = clientList;
                                clientList = strCOMCclientList6 + " and  Vallan ='" + _listcontract[row].nClearvallan + "' ";
                                string strCOMCclientList7 = clientList;
                                clientList = strCOMCclientList7 + " and  BookType ='" + _listcontract[row].cClearbooktypecode + "' ";
                            }
                            string strCOMCclientList8 = clientList;
                            clientList = strCOMCclientList8 + " and  ProductCode ='" + _listcontract[row].inProductcode + "' ) or ";
                        }
                        else
                        {
                            // The last row repeats the same clauses and differs only in closing
                            // without " or ".
                            string strAddClientxwithCETIEStatus = AddClientxwithCETIEStatus;
                            AddClientxwithCETIEStatus = strAddClientxwithCETIEStatus + (" ( icClientCode ='" + _listcontract[row].icClientcode + "' ");
                            string strAddClientxwithCETIEStatus1 = AddClientxwithCETIEStatus;
                            AddClientxwithCETIEStatus = strAddClientxwithCETIEStatus1 + (" and  icScripCode ='" + _listcontract[row].icScripcode + "' ");
                            string strAddClientxwithCETIEStatus2 = AddClientxwithCETIEStatus;
                            AddClientxwithCETIEStatus = strAddClientxwithCETIEStatus2 + (" and  cClearExchCode ='" + _listcontract[row].cClearexchcode + "' ");
                            string strAddClientxwithCETIEStatus3 = AddClientxwithCETIEStatus;
                            AddClientxwithCETIEStatus = strAddClientxwithCETIEStatus3 + (" and  nClearvallan ='" + _listcontract[row].nClearvallan.ToString() + "' ");
                            string strAddClientxwithCETIEStatus4 = AddClientxwithCETIEStatus;
                            AddClientxwithCETIEStatus = strAddClientxwithCETIEStatus4 + (" and  cClearbooktypecode ='" + _listcontract[row].cClearbooktypecode + "' ");
                            string strAddClientxwithCETIEStatus5 = AddClientxwithCETIEStatus;
                            AddClientxwithCETIEStatus = strAddClientxwithCETIEStatus5 + (" and  nProductcode ='" + _listcontract[row].inProductcode.ToString() + "' ) ");
                            // Builds the same clientList clause as for the other rows through a
                            // chain of intermediate strings. The result differs only in its
                            // closing " )" having no " or ".
                            string strCOMCclientList= clientList.ToString()+ " ( BookTypeCode ='" + _listcontract[row].icClientcode + "' ";
                            string strCOMCclientList1 = strCOMCclientList;
                            string strCOMCclientList2 = strCOMCclientList1;                           
                            string strCOMCclientList3 = strCOMCclientList2 + " and  ScripCode ='" + _listcontract[row].icScripcode + "' ";
                            if (tnClearingmethod == 0)
                            {
                                string strCOMCclientList4 = strCOMCclientList3;
                                string strCOMCclientList5 = strCOMCclientList4 + " and  ExchCode ='" + _listcontract[row].icExchCode + "' ";
                                string strCOMCclientList6 = strCOMCclientList5;
                                // inVallan is widened to double before formatting. A whole-number
                                // vallan prints with no decimal part, so the text matches the
                                // Vallan values written for earlier rows.
                                double dVallan = _listcontract[row].inVallan;
                                string strCOMCclientList7 = strCOMCclientList6 + " and  Vallan ='" + dVallan.ToString() + "' ";
                                string strCOMCclientList8 = strCOMCclientList7;
                                string strCOMCclientList9 = strCOMCclientList8 + " and  BookType ='" + _listcontract[row].icBooktypecode + "' ";
                                string strCOMCclientList10 = strCOMCclientList9;
                                clientList = strCOMCclientList10;
                            }
                            else
                            {
                                string strCOMCclientList11 = strCOMCclientList3;
                                string strCOMCclientList12 = strCOMCclientList11 + " and  ExchCode ='" + _listcontract[row].cClearexchcode + "' ";
                                string strCOMCclientList13 = strCOMCclientList12;
                                string strCOMCclientList14 = strCOMCclientList13 + " and  Vallan ='" + _listcontract[row].nClearvallan.ToString() + "' ";
                                string strCOMCclientList15 = strCOMCclientList14;
                                string strCOMCclientList16 = strCOMCclientList15 + " and  BookType ='" + _listcontract[row].cClearbooktypecode + "' ";
                                string strCOMCclientList17 = strCOMCclientList16;
                                clientList = strCOMCclientList17;
                            }
                            string strCOMCclientList18 = clientList;
                            string strCOMCclientList19 = strCOMCclientList18 + " and  ProductCode ='" + _listcontract[row].inProductcode + "' )";
                            clientList = strCOMCclientList19;
                        }
                    }

                    // Both chains are wrapped as a whole. With two rows, clientList becomes "( (
                    // BookTypeCode ='C1' ... ProductCode ='1' ) or  ( BookTypeCode ='C2' ...
                    // ProductCode ='2' ) ) ". With no rows it is just "( ) ".
                    string strStartTheString = "(";
                    string strEndTheString  = " ) ";
                    clientList = strStartTheString + clientList + strEndTheString;
                    AddClientxwithCETIEStatus = strStartTheString + AddClientxwithCETIEStatus + strEndTheString;

                    // Timestamps with seven fractional digits are logged before and after the
                    // update, so its duration can be read from the log.
                    DateTime strMethodStart = DateTime.Now;
                    AppendToLogFile("GetInstrateupdate Method Start inupdatecontract call start:" + strMethodStart.ToString("yyyy-MM-dd HH:mm:ss.fffffff"));
                    dalInstitutionalsummary obj = new dalInstitutionalsummary(CurrUserObj);

                    // Passes the file path and both filters together with three empty strings and
                    // the "I" option tag. The non-"I" branch makes the same call with an empty
                    // tag.
                    result = obj.GetSetinstrateupdate(filename, 
                        "", 
                        "",
                        "", 
                        clientList, 
                        "I",
                        AddClientxwithCETIEStatus, tlTerminal, tlEltalioTerminal, tcStarttime, tcEndtime, tnClearingmethod);

                    DateTime strMethodIsEnd = DateTime.Now;
                    AppendToLogFile("GetInstrateupdate Method Start EndCall:" + strMethodIsEnd.ToString("yyyy-MM-dd HH:mm:ss.fffffff"));

                    // GetSetinstrateupdate signals success with "0" or "True". Anything else is
                    // handled as a failure in the else branch at the end of this path.
                    if (result == "0" || result == "True")
                    {
                        // The firm behaviour table decides whether brokerage markup runs: its
                        // first row's iBrokeragecalcmtd has to be 1.
                        DataTable dtFirmbehaviour = new dalLDClassLibrary(CurrUserObj).GetFirmbehaviour();
                       
                        // Only contracts whose own iBrokeragecalcmtd is 1 take part in the markup.
                        List<Institutionalsumm> _listcontractbrokerage = _listcontract.Where(puFilter => puFilter.iBrokeragecalcmtd == 1).ToList();
                        // All four conditions must hold. When the firm table is null or empty, or
                        // no contract is flagged, the markup is skipped and the method moves on to
                        // output with the update already applied.
                        if (dtFirmbehaviour != null && dtFirmbehaviour.Rows.Count > 0 && Convert.ToInt16(dtFirmbehaviour.Rows[0]["iBrokeragecalcmtd"]) == 1 && _listcontractbrokerage.Count > 0)
                        {
                            // _CSVexch, _CSVBookType, _CSVBookTypecode and _CSVVallan collect
                            // comma-terminated value lists. _CSV collects the row clauses that end
                            // up in commastring.
                            string _CSVtradetype = string.Empty;
                            string _CSV = string.Empty;
                            string _CSVexch = string.Empty;
                            string _CSVBookTypecode = string.Empty;
                            string _CSVVallan = string.Empty;
                            string _CSVBookType = string.Empty;
                            string _CSVOptioncon = string.Empty;
                            string commastring = string.Empty;
                            
                            // Rows of trade type 12 are handled first and all other trade types
                            // after, which gives commastring two parts.
                            List<Institutionalsumm> _listcontractbrokerage12 = _listcontractbrokerage.Where(puFilter => puFilter.iTradetype == 12).ToList();
                            if (_listcontractbrokerage12.Count > 0)
                            {
                                for (int pbcnt = 0; pbcnt <= _listcontractbrokerage12.Count - 1; pbcnt++)
                                {
                                    // Once _CSV holds a group, a comma separates the next row's
                                    // group from it.
                                    _CSV = _CSV + (string.IsNullOrWhiteSpace(_CSV) ? "" : ",");
                                    // Only the first row of each trade-type part adds its
                                    // exchange, book type, book type code and vallan. Each list
                                    // therefore holds at most two entries, for example "X1,X2,"
                                    // when both parts have rows.
                                    if (pbcnt == 0)
                                    {
                                        _CSVexch = _CSVexch + _listcontractbrokerage12[pbcnt].icExchCode + ",";
                                        _CSVBookType = _CSVBookType + _listcontractbrokerage12[pbcnt].icBooktype + ",";
                                        _CSVBookTypecode = _CSVBookTypecode + _listcontractbrokerage12[pbcnt].icBooktypecode + ",";
                                        _CSVVallan = _CSVVallan + _listcontractbrokerage12[pbcnt].inVallan.ToString() + ",";
                                        _CSVOptioncon = _listcontractbrokerage12[pbcnt].cClearexchoperation;
                                    }
                                    // Each group is unquoted text. For client C1, scrip S1,
                                    // buy/sell B and product 1 it reads "( icClientcode=C1 AND
                                    // icScripcode=S1 OR iBuysell=B OR nProductcode=1)".
                                    _CSV = _CSV + "(";
                                    _CSV = _CSV + (" icClientcode=" + _listcontractbrokerage12[pbcnt].icClientcode +"");
                                    _CSV = _CSV + (" AND icScripcode=" + _listcontractbrokerage12[pbcnt].icScripcode +"");
                                    _CSV = _CSV + (" OR iBuysell=" + _listcontractbrokerage12[pbcnt].icBuysell +"");
                                    _CSV = _CSV + (" OR nProductcode=" + _listcontractbrokerage12[pbcnt].inProductcode.ToString() + ")");
                                }
                            }
                            // When there are type-12 rows, commastring is their groups followed by
                            // " )". Otherwise it is "NA".
                            commastring = _CSV + (!string.IsNullOrWhiteSpace(_CSV) ? " )" : "NA");
                            _listcontractbrokerage12 = new List<Institutionalsumm>();
                            // The same variable now holds the rows whose trade type is not 12.
                            // _CSV is cleared next so that their groups start fresh.
                            _listcontractbrokerage12 = _listcontractbrokerage.Where(puFilter => puFilter.iTradetype != 12).ToList();
                            _CSV = string.Empty;
                            if (_listcontractbrokerage12.Count > 0)
                            {
                                // commastring always has text at this point, either the type-12
                                // groups or "NA". " AND ( " is therefore always added when non-12
                                // rows exist.
                                if (!string.IsNullOrEmpty(commastring.Trim()))
                                {
                                    commastring = commastring + " AND ( ";
                                }
                                for (int bcnt = 0; bcnt <= _listcontractbrokerage12.Count - 1; bcnt++)
                                {
                                    _CSV = _CSV + (string.IsNullOrWhiteSpace(_CSV) ? "" : ",");
                                    // Only the first non-12 row adds to the exchange, book and
                                    // vallan lists, after any entry from the type-12 part.
                                    if (bcnt == 0)
                                    {
                                        _CSVexch = _CSVexch + _listcontractbrokerage12[bcnt].icExchCode + ",";
                                        _CSVBookType = _CSVBookType + _listcontractbrokerage12[bcnt].icBooktype + ",";
                                        _CSVBookTypecode = _CSVBookTypecode + _listcontractbrokerage12[bcnt].icBooktypecode + ",";
                                        _CSVVallan = _CSVVallan + _listcontractbrokerage12[bcnt].inVallan + ",";
                                    }
                                    _CSV = _CSV + "(";
                                    _CSV = _CSV + (" icClientcode=" + _listcontractbrokerage12[bcnt].icClientcode +"");
                                    _CSV = _CSV + (" AND icScripcode=" + _listcontractbrokerage12[bcnt].icScripcode +"");
                                    _CSV = _CSV + (" OR iBuysell=" + _listcontractbrokerage12[bcnt].icBuysell +"");
                                    _CSV = _CSV + (" OR nProductcode=" + _listcontractbrokerage12[bcnt].inProductcode.ToString() + ")");
                                }
                            }
                            // Closes the non-12 part with " )", or turns it into "NA" when there
                            // are no such rows, before it is appended. With one non-12 row and no
                            // type-12 rows, commastring ends as "NA AND ( ( icClientcode=C1 AND
                            // icScripcode=S1 OR iBuysell=B OR nProductcode=1) )".
                            _CSV = _CSV + (!string.IsNullOrWhiteSpace(_CSV) ? " )" : "NA");
                            commastring += _CSV;
                            AppendToLogFile("start" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fffffff"));
                            // Bsecustmarkup runs on a new bllInstitutionalsumm for the current
                            // user. It takes the comma lists, the trade date, commastring and the
                            // clearing method, and its result replaces the update result.
                            bllInstitutionalsumm objinsti = new bllInstitutionalsumm(CurrUserObj);
                            result = objinsti.Bsecustmarkup(_CSVexch, _CSVBookTypecode, _CSVVallan, "", tdTrandate, _CSVBookType, commastring, "", tnClearingmethod);

                            AppendToLogFile("end" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fffffff"));
                            // A markup result other than "0" ends the method. The error text is
                            // thrown if ErrorHelper finds one; otherwise null is returned and no
                            // output is built.
                            if (result != "0")
                            {
                                if (ErrorHelper.HasError(result, out lcRetVal))
                                {
                                    throw new System.Exception(lcRetVal);
                                }
                                return null;
                            }
                        }
                    }
                    else
                    {
                        // Handles a failed update with the same throw-or-null rule, before any
                        // brokerage or output step runs.
                        if (ErrorHelper.HasError(result, out lcRetVal))
                        {
                            throw new System.Exception(lcRetVal);
                        }
                        return null;
                    }
                }
                else
                {
                    // Any option other than "I" renames the same base columns. Its filters
                    // additionally match on option type and strike price.
                    liststrtodt.Columns["icBooktypecode"].ColumnName = "BookTypeCode";
                    liststrtodt.Columns["inProductcode"].ColumnName = "ProductCode";
                    liststrtodt.Columns["inInstMark"].ColumnName = "InstMark";
                    liststrtodt.Columns["icClientcode"].ColumnName = "ClientCode";
                    liststrtodt.Columns["icBooktype"].ColumnName = "BookType";
                    liststrtodt.Columns["inVallan"].ColumnName = "Vallan";
                    liststrtodt.Columns["icScripcode"].ColumnName = "ScripCode";
                    liststrtodt.Columns["icOptiontype"].ColumnName = "OptionType";
                    liststrtodt.Columns["inStrikeprice"].ColumnName = "StrikePrice";
                    liststrtodt.Columns["icBuysell"].ColumnName = "BuySell";
                    liststrtodt.Columns["iBuysellindicator"].ColumnName = "Buy/Sell indicator";
                    if (liststrtodt.Columns.Contains("cTerminalid"))
                    {
                        liststrtodt.Columns["cTerminalid"].ColumnName = "Terminal id";
                    }
                    liststrtodt.Columns["clearBookTypecode"].ColumnName = "ClearBookTypeCode";
                    // Renames cClearbooktypecode only when no ClearBookTypeCode column exists,
                    // because DataColumnCollection rejects a second column with the same name.
                    bool hasColumn = liststrtodt.Columns.Contains("cClearbooktypecode") && !liststrtodt.Columns.Contains("ClearBookTypeCode");
                    if (hasColumn) liststrtodt.Columns["cClearbooktypecode"].ColumnName = "ClearBookTypeCode";
                    liststrtodt.Columns["cClearbooktypeoption"].ColumnName = "ClearbookType";
                    liststrtodt.Columns["ClearBookType"].ColumnName = "cClearbooktypeoption";
                    if (!liststrtodt.Columns.Contains("cClearbooktypecode"))
                        liststrtodt.Columns["ClearBookTypecode"].ColumnName = "cClearbooktypecode";
                    liststrtodt.Columns["iGSTcontract"].ColumnName = "IsGSTcontract";

                    liststrtodt.Columns["cColletralbooktype"].ColumnName = "cBdpBookType";
                    liststrtodt.Columns["cColletralbooktypecode"].ColumnName = "cBdpBookTypeCode";
                    liststrtodt.Columns["nColletralvallan"].ColumnName = "cBdpVallan";
                    liststrtodt.Columns["cScripCode"].ColumnName = "cBdpScripCode";
                    liststrtodt.Columns["cExchCode"].ColumnName = "cBdpExchCode";
                    liststrtodt.Columns["cExchOperation"].ColumnName = "cBdpCmEltalioId";

                    // Names the file the same way as the "I" path: download path,
                    // "\ContractDetails" and a fresh GUID.
                    string folderpath = bllBase.getDownloadPath("", false);
                    string filepath = "\\ContractDetails";
                    string str = System.Guid.NewGuid().ToString();
                    var filename = folderpath + filepath + str;
                    liststrtodt.TableName = "dtInsttitutecontract";
                    liststrtodt.WriteXml(filename,XmlWriteMode.WriteSchema);

                    var clientList = string.Empty;
                    var insrateupqry = string.Empty;
                    var COMCclientList = string.Empty;
                    

                    for (int row = 0; row <= _listcontract.Count - 1; row++)
                    {
                        // llLastrow decides whether a clause closes with " ) " or " ) or ", so the
                        // OR chain never ends in an operator.
                        bool llLastrow = row == _listcontract.Count - 1;
                        // insrateupqry adds option type and strike price to the client, scrip,
                        // clearing and product fields. Contracts that differ only in strike or
                        // option type therefore stay separate clauses.
                        insrateupqry = insrateupqry + "(icClientCode = '" + _listcontract[row].icClientcode + "' ";
                        insrateupqry = insrateupqry + " AND icScripCode = '" + _listcontract[row].icScripcode + "' ";
                        insrateupqry = insrateupqry + " AND cClearExchCode = '" + _listcontract[row].cClearexchcode + "' ";
                        insrateupqry = insrateupqry + " AND nClearvallan = '" + _listcontract[row].nClearvallan.ToString() + "' ";
                        insrateupqry = insrateupqry + " AND cClearbooktypecode = '" + _listcontract[row].cClearbooktypecode + "' ";
                        insrateupqry = insrateupqry + " AND icOptionType = '" + _listcontract[row].icOptiontype + "' ";
                        insrateupqry = insrateupqry + " AND nProductcode = '" + _listcontract[row].inProductcode.ToString() + "' ";
                        insrateupqry = insrateupqry + " AND iStrikePrice = '" + _listcontract[row].inStrikeprice.ToString() + (llLastrow ? "' ) " : "' ) or ");

                        // Here clientList always uses the trade-side exchange, vallan and book
                        // type code, whatever tnClearingmethod is.
                        clientList = clientList + (" ( BookTypeCode ='" + _listcontract[row].icClientcode + "' ");
                        clientList = clientList + (" and  ScripCode ='" + _listcontract[row].icScripcode + "' ");
                        clientList = clientList + (" and  ExchCode ='" + _listcontract[row].icExchCode + "' ");
                        clientList = clientList + (" and  Vallan ='" + _listcontract[row].inVallan.ToString() + "' ");
                        clientList = clientList + (" and  BookType ='" + _listcontract[row].icBooktypecode + "' ");
                        clientList = clientList + (" and  ProductCode ='" + _listcontract[row].inProductcode + (llLastrow ? "' )" : "' ) or "));
                    }

                    // Unlike the "I" path, the closing bracket has no trailing space. An empty
                    // list gives "()" for both filters.
                    string strStartTheString = "(";
                    clientList = strStartTheString + clientList + ")";
                    insrateupqry = "(" + insrateupqry + ")";
                    string strMethodStart = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fffffff");
                    AppendToLogFile("GetInstrateupdate Method Start" + strMethodStart);
                    // Makes the same data-layer call as the "I" path, with an empty option tag and
                    // insrateupqry as the row filter. No brokerage markup follows on this path.
                    result = new dalInstitutionalsummary(CurrUserObj).GetSetinstrateupdate(filename, "", "", "", clientList, "", insrateupqry, tlTerminal, tlEltalioTerminal, tcStarttime, tcEndtime, tnClearingmethod);
                    string strMethodEnd = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fffffff");
                    AppendToLogFile("GetInstrateupdate Method End" + strMethodEnd);
                    // A failure throws the ErrorHelper text or returns null, so output is built
                    // only after a successful update.
                    if (result != "0" && result != "True")
                    {
                        if (ErrorHelper.HasError(result, out lcRetVal))
                        {
                            throw new System.Exception(lcRetVal);
                        }
                        return null;
                    }
                }
            }



            // Output phase. It is reached directly when no rate update was requested, after a
            // successful non-"I" update, or after an "I" update whose markup was skipped or
            // succeeded.
            lodosfile = new Model.clsZipFile();
            List<string> lccopies = new List<string>();
            // Output "E" skips all generation, and the method returns the still-empty list.
            if (!tcOutput.Equals("E"))
            {
                string tcExch = string.Empty;
                string tcBooktypecode = string.Empty;
                bool tlOnline = true;

                string tcBooktype = string.Empty;
                string tcstrlist = string.Empty;
                string tcLdExchCode = string.Empty;
                string strlsttocsv = string.Empty;
                string strlsttocsvclient = string.Empty;
                string strlsttocsvscrip = string.Empty;
                string strlsttocsvscripevent = string.Empty;
                string strlsttocsvclientclientevent = string.Empty;
                string strlsttocsvEventclient = string.Empty;
                string strlsttocsvEvent = string.Empty;
                // tnMethodType stays 1 for derivativescontract and is set to 2 before each
                // MergedContract call.
                int tnMethodType = 1;
                int tnvallan;
                int tnContractOption = 0;
                int tnContractVallan = 0;

                // These seen-key lists are checked with IndexOf, so each clause, scrip or client
                // is added only once per exchange and book type group. tclist holds order keys,
                // tlist contract keys, tdlist client keys, telist book keys, tflist event keys,
                // tblist scrips and tglist clients.
                List<string> tclist = new List<string>();
                List<string> tlist = new List<string>();
                List<string> tdlist = new List<string>();
                List<string> telist = new List<string>();
                List<string> tflist = new List<string>();
                List<string> tblist = new List<string>();
                List<string> tglist = new List<string>();
                // _listcontract is replaced by the list getInstmark returns. Every later step
                // reads that returned list, including its inInstMark values.
                _listcontract = new dalInstitutionalsummary(CurrUserObj).getInstmark(_listcontract, tcOptionname, tlTerminal, tnClearingmethod);
                // "P" and "D" produce one output entry per exchange and book type code. Any other
                // output code produces a single combined entry in the else branch.
                if (tcOutput == "P" || tcOutput == "D")
                {
                    AppendToLogFile("getemptymark beging" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fffffff"));
                    for (int row = 0; row <= _listcontract.Count - 1; row++)
                    {
                        // A group opens only when a row's exchange differs from the previous
                        // group's. An exchange whose rows are not adjacent is therefore processed
                        // again for each run, and because tcExch starts empty, rows with an empty
                        // exchange code never open a group.
                        if (!(tcExch.Equals(_listcontract[row].icExchCode)))
                        {
                            tcstrlist = "";
                            tcClientfilter = "";
                            tcScripfilter = "";
                            strlsttocsv = string.Empty;
                            strlsttocsvclient = string.Empty;
                            strlsttocsvscrip = string.Empty;
                            strlsttocsvscripevent = string.Empty;
                            strlsttocsvclientclientevent = string.Empty;
                            strlsttocsvEventclient = string.Empty;
                            strlsttocsvEvent = string.Empty;
                            tclist = new List<string>();
                            tlist = new List<string>();
                            tdlist = new List<string>();
                            telist = new List<string>();
                            tflist = new List<string>();
                            tblist = new List<string>();
                            tglist = new List<string>();
                            tcExch = _listcontract[row].icExchCode;
                            tcBooktypecode = string.Empty;
                            tcLdExchCode = _listcontract[row].icExchOperation;
                            // The clearing exchange, book type code and vallan come from the first
                            // row of the exchange. They are used in every clearing event clause of
                            // that exchange, whichever book type code is being processed.
                            string tccestCode = _listcontract[row].cClearexchcode;
                            string tccestcode = _listcontract[row].cClearbooktypecode;

                            int tncevallan = _listcontract[row].nClearvallan;
                            // Holds all rows with this exchange anywhere in the list, not only the
                            // adjacent run.
                            List<Institutionalsumm> emptyclientsbooktype = _listcontract.Where(puFilter => puFilter.icExchCode == tcExch).ToList();
                            for (int pbcnt = 0; pbcnt <= emptyclientsbooktype.Count - 1; pbcnt++)
                            {
                                // Uses the same change detection for book type code.
                                // tcBooktypecode was cleared for the new exchange, so the
                                // exchange's first row always opens a book group.
                                if (!(tcBooktypecode.Equals(emptyclientsbooktype[pbcnt].icBooktypecode)))
                                {
                                    tcstrlist = string.Empty;
                                    tcClientfilter = string.Empty;
                                    tcScripfilter = string.Empty;
                                    strlsttocsv = string.Empty;
                                    strlsttocsvclient = string.Empty;
                                    strlsttocsvscrip = string.Empty;
                                    strlsttocsvscripevent = string.Empty;
                                    strlsttocsvclientclientevent = string.Empty;
                                    strlsttocsvEventclient = string.Empty;
                                    strlsttocsvEvent = string.Empty;
                                    tclist = new List<string>();
                                    tlist = new List<string>();
                                    tdlist = new List<string>();
                                    telist = new List<string>();
                                    tflist = new List<string>();
                                    tblist = new List<string>();
                                    tglist = new List<string>();
                                    tcBooktypecode = emptyclientsbooktype[pbcnt].icBooktypecode;
                                    tcBooktype = emptyclientsbooktype[pbcnt].icBooktype;
                                    tcLdExchCode = _listcontract[row].icExchOperation;
                                    // The group's vallan comes from its first row. Convert.ToInt32
                                    // rounds a double to the nearest integer (halves go to even),
                                    // so 3.0 becomes 3, and every key and clause below uses that
                                    // value.
                                    double val = emptyclientsbooktype[pbcnt].inVallan;
                                    tnvallan = Convert.ToInt32(val);

                                    // Holds the rows of this exchange and book type code. It
                                    // always includes the row that opened the group, so each
                                    // filter list below gets at least one entry.
                                    List<Institutionalsumm> listplbusinessrules = emptyclientsbooktype.Where(puFilter => puFilter.icBooktypecode == tcBooktypecode).ToList(); 

                                    for (int bcnt = 0; bcnt <= listplbusinessrules.Count - 1; bcnt++)
                                    {
                                        Institutionalsumm lorule = listplbusinessrules[bcnt];
                                        // tnNewformat 1 builds the seven filter strings for
                                        // MergedContract. Any other value builds only tcstrlist
                                        // for derivativescontract.
                                        if (tnNewformat.Equals(1))
                                        {
                                            // With tlTerminal set, the terminal id joins the
                                            // dedupe keys and adds a cTerminalid filter. Otherwise
                                            // both are empty, so rows from different terminals
                                            // merge into one clause.
                                            string lcTerminalkey = tlTerminal ? lorule.cTerminalid : "";
                                            string lcTerminalfilter = tlTerminal ? (" AND cTerminalid in ('" + lorule.cTerminalid + "')") : "";
                                            // The dedupe keys join fields with "#". For exchange
                                            // X, book code B1, vallan 3, scrip S1, product 1, mark
                                            // 2 and no terminal, lcContractkey is
                                            // "X#B1#3#S1#1#2#".
                                            string lcContractkey = tcExch + "#" + tcBooktypecode + "#" + tnvallan + "#" + lorule.icScripcode + "#" + lorule.inProductcode + "#" + lorule.inInstMark + "#" + lcTerminalkey;
                                            string lcClientkey = tcExch + "#" + tcBooktypecode + "#" + tnvallan + "#" + lorule.icScripcode + "#" + lorule.icOptiontype + "#" + lorule.inStrikeprice + "#"
                                                                + lorule.icBuysell + "#" + lorule.inProductcode + "#" + lorule.inInstMark + "#" + lcTerminalkey;
                                            // lcClientkey extends the contract key with option
                                            // type, strike and buy/sell. lcBookkey stops after the
                                            // vallan, so it is identical for every row of the
                                            // group.
                                            string lcBookkey = tcExch + "#" + tcBooktypecode + "#" + tnvallan;
                                            // Clearing method 0 filters on the trade-side columns
                                            // icExchCode, icBooktype and iVallan. Any other value
                                            // compares the same values with cClearexchcode,
                                            // cClearbookTypeCode and iClearvallan.
                                            if (tnClearingmethod == 0)
                                            {
                                                if (tlist.IndexOf(lcContractkey) < 0)
                                                {
                                                    // Clauses within one filter string are separated by
                                                    // "#$#" rather than by OR.
                                                    strlsttocsv = strlsttocsv + (string.IsNullOrWhiteSpace(strlsttocsv) ? "" : "#$#");
                                                    strlsttocsv = strlsttocsv + (" ( icExchCode = '" + tcExch + "' AND icBooktype = '" + tcBooktypecode + "' AND iVallan = '" + tnvallan + "'");
                                                    strlsttocsv = strlsttocsv + (" AND icScripCode ='" + lorule.icScripcode + "'");
                                                    strlsttocsv = strlsttocsv + (" AND iProductcode IN(" + lorule.inProductcode + ")");
                                                    strlsttocsv = strlsttocsv + (" AND iMarkID IN(" + lorule.inInstMark + ")");
                                                    strlsttocsv = strlsttocsv + (lcTerminalfilter + " ) ");
                                                    tlist.Add(lcContractkey);
                                                }
                                                if (tdlist.IndexOf(lcClientkey) < 0)
                                                {
                                                    strlsttocsvclient = strlsttocsvclient + (string.IsNullOrWhiteSpace(strlsttocsvclient) ? "" : "#$#");
                                                    strlsttocsvclient = strlsttocsvclient + (" ( icExchCode = '" + tcExch + "' AND icBooktype = '" + tcBooktypecode + "' AND iVallan = '" + tnvallan + "'");
                                                    strlsttocsvclient = strlsttocsvclient + (" AND icScripCode ='" + lorule.icScripcode + "'");
                                                    strlsttocsvclient = strlsttocsvclient + (" AND icOptionType = '" + lorule.icOptiontype + "'");
                                                    strlsttocsvclient = strlsttocsvclient + (" AND iStrikePrice = '" + lorule.inStrikeprice + "'");
                                                    strlsttocsvclient = strlsttocsvclient + (" AND icBuySell='" + lorule.icBuysell + "'");
                                                    strlsttocsvclient = strlsttocsvclient + (" AND iProductcode IN(" + lorule.inProductcode + ")");
                                                    strlsttocsvclient = strlsttocsvclient + (" AND iMarkID IN(" + lorule.inInstMark + ")");
                                                    strlsttocsvclient = strlsttocsvclient + (lcTerminalfilter + " ) ");
                                                    tdlist.Add(lcClientkey);
                                                }
                                                // Because lcBookkey never changes inside a group,
                                                // strlsttocsvscrip receives exactly one clause per
                                                // group.
                                                if (telist.IndexOf(lcBookkey) < 0)
                                                {
                                                    strlsttocsvscrip += string.IsNullOrWhiteSpace(strlsttocsvscrip) ? "" : "#$#";
                                                    strlsttocsvscrip = strlsttocsvscrip + (" ( icExchCode = '" + tcExch + "' AND icBooktype = '" + tcBooktypecode + "' AND iVallan = '" + tnvallan + "' ) ");
                                                    telist.Add(lcBookkey);
                                                }
                                            }
                                            else
                                            {
                                                if (tlist.IndexOf(lcContractkey) < 0)
                                                {
                                                    strlsttocsv = strlsttocsv + (string.IsNullOrWhiteSpace(strlsttocsv) ? "" : "#$#");
                                                    strlsttocsv = strlsttocsv + (" ( cClearexchcode = '" + tcExch + "' AND cClearbookTypeCode = '" + tcBooktypecode + "' AND iClearvallan = '" + tnvallan + "'");
                                                    strlsttocsv = strlsttocsv + (" AND icScripCode ='" + lorule.icScripcode + "'");
                                                    strlsttocsv = strlsttocsv + (" AND iProductcode IN(" + lorule.inProductcode + ")");
                                                    strlsttocsv = strlsttocsv + (" AND iMarkID IN(" + lorule.inInstMark + ")");
                                                    strlsttocsv = strlsttocsv + (lcTerminalfilter + " ) ");
                                                    tlist.Add(lcContractkey);
                                                }
                                                if (tdlist.IndexOf(lcClientkey) < 0)
                                                {
                                                    strlsttocsvclient = strlsttocsvclient + (string.IsNullOrWhiteSpace(strlsttocsvclient) ? "" : "#$#");
                                                    strlsttocsvclient = strlsttocsvclient + (" ( cClearexchcode = '" + tcExch + "' AND cClearbookTypeCode = '" + tcBooktypecode + "' AND iClearvallan = '" + tnvallan + "'");
                                                    strlsttocsvclient = strlsttocsvclient + (" AND icScripCode ='" + lorule.icScripcode + "'");
                                                    strlsttocsvclient = strlsttocsvclient + (" AND icOptionType = '" + lorule.icOptiontype + "'");
                                                    strlsttocsvclient = strlsttocsvclient + (" AND iStrikePrice = '" + lorule.inStrikeprice + "'");
                                                    strlsttocsvclient = strlsttocsvclient + (" AND icBuySell='" + lorule.icBuysell + "'");
                                                    strlsttocsvclient = strlsttocsvclient + (" AND iProductcode IN(" + lorule.inProductcode + ")");
                                                    strlsttocsvclient = strlsttocsvclient + (" AND iMarkID IN(" + lorule.inInstMark + ")");
                                                    strlsttocsvclient = strlsttocsvclient + (lcTerminalfilter + " ) ");
                                                    tdlist.Add(lcClientkey);
                                                }
                                                if (telist.IndexOf(lcBookkey) < 0)
                                                {
                                                    strlsttocsvscrip = strlsttocsvscrip + (string.IsNullOrWhiteSpace(strlsttocsvscrip) ? "" : "#$#");
                                                    strlsttocsvscrip = strlsttocsvscrip + (" ( cClearexchcode = '" + tcExch + "' AND cClearbookTypeCode = '" + tcBooktypecode + "' AND iClearvallan = '" + tnvallan + "' ) ");
                                                    telist.Add(lcBookkey);
                                                }
                                            }
                                            // The event key leaves out the terminal, so rows from
                                            // different terminals share one set of event clauses.
                                            string lcEventkey = tcExch + "#" + tcBooktypecode + "#" + tnvallan + "#" + lorule.icScripcode + "#" + lorule.inProductcode + "#" + lorule.inInstMark;
                                            if (tflist.IndexOf(lcEventkey) < 0)
                                            {
                                                strlsttocsvscripevent = strlsttocsvscripevent + (string.IsNullOrWhiteSpace(strlsttocsvscripevent) ? "" : "#$#");
                                                strlsttocsvclientclientevent = strlsttocsvclientclientevent + (string.IsNullOrWhiteSpace(strlsttocsvclientclientevent) ? "" : "#$#");
                                                strlsttocsvEventclient = strlsttocsvEventclient + (string.IsNullOrWhiteSpace(strlsttocsvEventclient) ? "" : "#$#");
                                                strlsttocsvEvent = strlsttocsvEvent + (string.IsNullOrWhiteSpace(strlsttocsvEvent) ? "" : "#$#");
                                                strlsttocsvscripevent = strlsttocsvscripevent + (" ( icExchCode = '" + tcExch + "' AND icBooktype = '" + tcBooktypecode + "' AND iVallan = '" + tnvallan + "'");
                                                // iTradetype is compared with the row's product
                                                // code, and the mark list goes into an IN clause.
                                                strlsttocsvscripevent = strlsttocsvscripevent + (" AND icScripCode ='" + lorule.icScripcode + "' AND iTradetype ='" + lorule.inProductcode + "'");
                                                strlsttocsvscripevent = strlsttocsvscripevent + (" AND iMarkID IN(" + lorule.inInstMark + ") ) ");
                                                // The clearing event clause uses the exchange-level
                                                // clearing values captured when the exchange group
                                                // began.
                                                strlsttocsvclientclientevent = strlsttocsvclientclientevent + (" ( cClearExchCode ='" + tccestCode + "' AND cClearbookTypeCode ='" + tccestcode + "' AND nClearvallan = '" + tncevallan + "'");
                                                strlsttocsvclientclientevent = strlsttocsvclientclientevent + (" AND icScripCode ='" + lorule.icScripcode + "' AND iTradetype ='" + lorule.inProductcode + "' ) ");
                                                strlsttocsvEventclient = strlsttocsvEventclient + (" ( icExchCode = '" + tcExch + "' AND icBooktype = '" + tcBooktypecode + "' AND iVallan = '" + tnvallan + "' ) ");
                                                strlsttocsvEvent = strlsttocsvEvent + (" ( icExchCode = '" + tcExch + "' AND icBooktype = '" + tcBooktypecode + "' AND iVallan = '" + tnvallan + "'");
                                                strlsttocsvEvent = strlsttocsvEvent + (" AND iProductcode IN(" + lorule.inProductcode + ") ) ");
                                                tflist.Add(lcEventkey);
                                            }
                                        }
                                        else
                                        {
                                            // In the old format there is one clause per distinct
                                            // client, scrip, buy/sell and product, keyed for
                                            // example as "C1#S1#B#1".
                                            string lcOrderkey = lorule.icClientcode + "#" + lorule.icScripcode + "#" + lorule.icBuysell + "#" + lorule.inProductcode;
                                            if (tclist.IndexOf(lcOrderkey) < 0)
                                            {
                                                tcstrlist += string.IsNullOrWhiteSpace(tcstrlist) ? "" : "#$#";
                                                tcstrlist = tcstrlist + " ( icClientCode ='" + lorule.icClientcode + "' ";
                                                tcstrlist = tcstrlist + " and  icScripCode ='" + lorule.icScripcode + "' ";
                                                tcstrlist = tcstrlist + " AND icBuySell='" + lorule.icBuysell + "' AND iProductcode IN(" + lorule.inProductcode + ") ) ";
                                                tclist.Add(lcOrderkey);
                                            }
                                        }
                                        // The scrip and client filters collect the group's
                                        // distinct codes, each followed by a comma.
                                        if (tblist.IndexOf(lorule.icScripcode) < 0)
                                        {
                                            tcScripfilter = tcScripfilter + lorule.icScripcode + ",";
                                            tblist.Add(lorule.icScripcode);
                                        }
                                        var client = tglist.IndexOf(lorule.icClientcode);
                                        if (client < 0)
                                        {
                                            tcClientfilter = tcClientfilter + lorule.icClientcode + ",";
                                            tglist.Add(lorule.icClientcode);
                                        }
                                    }

                                    // tnMethodType is reset to 1 for every group, because a
                                    // previous new-format group left it at 2.
                                    tnMethodType = 1;
                                    // tcstrlist is wrapped even when empty, which gives "()" in
                                    // the new format.
                                    tcstrlist = "(" + tcstrlist + ")";
                                    // Removes the trailing comma, for example turning "C1,C2,"
                                    // into "C1,C2". The group always added at least one client and
                                    // one scrip, so the length here is at least 1.
                                    tcClientfilter = tcClientfilter.Substring(0, tcClientfilter.Length - 1);
                                    tcScripfilter = tcScripfilter.Substring(0, tcScripfilter.Length - 1);
                                    // The new-format strings are wrapped once per group, and
                                    // inside them clauses stay separated by "#$#".
                                    if (tnNewformat.Equals(1))
                                    {
                                        strlsttocsv = "(" + strlsttocsv + ")";
                                        strlsttocsvclient = "(" + strlsttocsvclient + ")";
                                        strlsttocsvscrip = "(" + strlsttocsvscrip + ")";
                                        strlsttocsvscripevent = "(" + strlsttocsvscripevent + ")";
                                        strlsttocsvclientclientevent = "(" + strlsttocsvclientclientevent + ")";
                                        strlsttocsvEventclient = "(" + strlsttocsvEventclient + ")";
                                        strlsttocsvEvent = "(" + strlsttocsvEvent + ")";
                                    }
                                    string lcAttchmentfile = string.Empty;
                                    string lcBuysell = string.Empty;
                                    DataSet vpDataSet = new DataSet();
                                    List<string> bSEMergeOrders = new List<string>();
                                    // Keeps one row per distinct buy/sell value. When both sides
                                    // are present lcBuysell is empty; otherwise the caller's
                                    // tcBuysellindicator is passed.
                                    List<Institutionalsumm> listbuysell = listplbusinessrules.GroupBy(puFilter => puFilter.icBuysell).Select(puGroup => puGroup.First()).ToList();
                                    if (listbuysell.Count > 1)
                                    {
                                        lcBuysell = "";
                                    }
                                    else
                                    {
                                        lcBuysell = tcBuysellindicator;
                                    }
                                    if (tnNewformat.Equals(1))
                                    {
                                        // MergedContract gets the seven filters, the client and
                                        // scrip lists, the group's exchange and operation code,
                                        // and the pass-through flags. tnContractVallan and
                                        // tnContractOption stay 0.
                                        tnMethodType = 2;
                                        string firmdetails = string.Empty;
                                        string folderpath = string.Empty;
                                        Model.clsZipFile vpZipfile = new bllContracts(CurrUserObj).MergedContract(strlsttocsv, strlsttocsvclient, strlsttocsvscrip, strlsttocsvEvent, strlsttocsvEventclient, strlsttocsvscripevent,
                                            strlsttocsvclientclientevent, tcClientfilter, tcExch, tdTrandate, tnPrintbouncedcontract, tnOnlyfailures, tnMethodType, tlOnline, tcLdExchCode, tcScripfilter,
                                            tnSortorder, 1, 0.0, 0.0, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcstrlist, 0, "", "", "",
                                        0, out vpDataSet, out lcAttchmentfile, out bSEMergeOrders, out firmdetails, tblasttradedt, out folderpath, tnContractVallan, "", "", tcOutput, "", "", 0, "",
                                            tnNoofCopies, tnGSTContract, lcBuysell, tnContractOption, tnEnableclearcorp, 0, 0, 0, 0, true, false, true, tnClearingmethod,tnPrintAnnx, tnPrintsummary,0,"");
                                        // The output's lcExchOperation gets the attachment name
                                        // MergedContract returns. lcAttchmentfile is then replaced
                                        // by the first merged order file when one exists.
                                        tcLdExchCode = lcAttchmentfile;
                                        if (bSEMergeOrders.Count > 0)
                                        {
                                            lcAttchmentfile = bSEMergeOrders[0];
                                        }
                                    }
                                    else
                                    {
                                        // The old format passes book type, vallan and tcstrlist to
                                        // derivativescontract, which fills the dataset and the
                                        // attachment file name. bSEMergeOrders stays empty, so no
                                        // annexure is reported.
                                        vpDataSet = new dalContracts(CurrUserObj).derivativescontract(tcExch, tcBooktypecode, tcBooktype, tnvallan, tcClientfilter, tdTrandate,
                                                                                tnPrintbouncedcontract, tnOnlyfailures, tnMethodType, tlOnline, tcLdExchCode,
                                                                                tcScripfilter, tnSortorder, 1, 0.0, 0.0,
                                                                                tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcstrlist, "", "", out lcAttchmentfile, true, null);

                                    }
                                    string lcAnnexurefile = "";
                                    // A second merged order entry, when present, is reported as
                                    // the annexure file.
                                    if (bSEMergeOrders.Count >= 2) lcAnnexurefile = bSEMergeOrders[1];
                                    // Adds one output entry per exchange and book type group, with
                                    // the vallan converted to text.
                                    model.Add(new Model.Outputtable()
                                    {
                                        lcExch = tcExch,
                                        lcBooktypecode = tcBooktypecode,
                                        lcBooktype = tcBooktype,
                                        lnVallan = Convert.ToString( tnvallan),
                                        lcFilename = lcAttchmentfile,
                                        lcExchOperation = tcLdExchCode,
                                        lcAnnexureFileName = lcAnnexurefile
                                    });
                                }
                            }
                        }
                    }
                    // Logs the end of per-group generation with the same timestamp format as the
                    // update logging.
                    AppendToLogFile("getemptymark" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fffffff"));
                    
                }
                else
                {
                    // Combined output sends all rows through one filter set and at most one
                    // MergedContract call.
                    DataSet vpDataSet;
                    Model.clsZipFile vpZipfile;
                    string lcAttchmentfile;
                    List<string> bSEMergeOrders;
                    for (int row = 0; row <= _listcontract.Count - 1; row++)
                    {
                        // Only the new format builds filters. Otherwise the strings stay empty, no
                        // contract is generated, and the single entry carries an empty file name
                        // and an empty zip object.
                        if (tnNewformat.Equals(1))
                        {
                            // Clauses are joined by " , " between rows instead of "#$#", and the
                            // last row adds no separator. No dedupe is applied, so duplicate rows
                            // give duplicate clauses.
                            var Condition = (row != _listcontract.Count - 1) ? " , " : string.Empty;
                            string lcTerminalfilter = tlTerminal ? (" AND cTerminalid in ('" + _listcontract[row].cTerminalid + "')") : "";

                            if (tnClearingmethod == 0)
                            {
                                strlsttocsv = strlsttocsv + ("( icExchCode = '" + _listcontract[row].icExchCode + "' AND icBooktype = '" + _listcontract[row].icBooktypecode + "' AND iVallan = '" + _listcontract[row].inVallan + "' ");
                                strlsttocsv = strlsttocsv + (" AND iProductcode IN(" + _listcontract[row].inProductcode + ") ");
                                strlsttocsv = strlsttocsv + (" AND iMarkID IN(" + _listcontract[row].inInstMark + ") ");
                                strlsttocsv = strlsttocsv + (lcTerminalfilter + " ) " + Condition);
                                //
                                strlsttocsvclient = strlsttocsvclient + ("( icExchCode = '" + _listcontract[row].icExchCode + "' AND icBooktype = '" + _listcontract[row].icBooktypecode + "' AND iVallan = '" + _listcontract[row].inVallan + "' ");
                                strlsttocsvclient = strlsttocsvclient + (" AND icScripCode ='" + _listcontract[row].icScripcode + "' ");
                                strlsttocsvclient = strlsttocsvclient + (" AND icOptionType = '" + _listcontract[row].icOptiontype + "' ");
                                strlsttocsvclient = strlsttocsvclient + (" AND iStrikePrice = '" + _listcontract[row].inStrikeprice + "' ");
                                strlsttocsvclient = strlsttocsvclient + (" AND icBuySell='" + _listcontract[row].icBuysell + "' ");
                                strlsttocsvclient = strlsttocsvclient + (" AND iProductcode IN(" + _listcontract[row].inProductcode + ") ");
                                strlsttocsvclient = strlsttocsvclient + (" AND iMarkID IN(" + _listcontract[row].inInstMark + ") ");
                                strlsttocsvclient = strlsttocsvclient + (lcTerminalfilter + " ) " + Condition);
                                //
                                strlsttocsvscrip = strlsttocsvscrip + ("( icExchCode = '" + _listcontract[row].icExchCode + "' AND icBooktype = '" + _listcontract[row].icBooktypecode + "' AND iVallan = '" + _listcontract[row].inVallan + "' ) " + Condition);
                            }
                            else
                            {
                                // With a non-zero clearing method, the row's trade-side exchange,
                                // book type code and vallan are compared with the clearing
                                // columns.
                                strlsttocsv = strlsttocsv + ("( cClearexchcode = '" + _listcontract[row].icExchCode + "' AND cClearbookTypeCode = '" + _listcontract[row].icBooktypecode + "' AND iClearvallan = '" + _listcontract[row].inVallan + "' ");
                                strlsttocsv = strlsttocsv + (" AND iProductcode IN(" + _listcontract[row].inProductcode + ") ");
                                strlsttocsv = strlsttocsv + (" AND iMarkID IN(" + _listcontract[row].inInstMark + ") ");
                                strlsttocsv = strlsttocsv + (lcTerminalfilter + " ) " + Condition);
                                //
                                strlsttocsvclient = strlsttocsvclient + ("( cClearexchcode = '" + _listcontract[row].icExchCode + "' AND cClearbookTypeCode = '" + _listcontract[row].icBooktypecode + "' AND iClearvallan = '" + _listcontract[row].inVallan + "' ");
                                strlsttocsvclient = strlsttocsvclient + (" AND icScripCode ='" + _listcontract[row].icScripcode + "' ");
                                strlsttocsvclient = strlsttocsvclient + (" AND icOptionType = '" + _listcontract[row].icOptiontype + "' ");
                                strlsttocsvclient = strlsttocsvclient + (" AND iStrikePrice = '" + _listcontract[row].inStrikeprice + "' ");
                                strlsttocsvclient = strlsttocsvclient + (" AND icBuySell='" + _listcontract[row].icBuysell + "' ");
                                strlsttocsvclient = strlsttocsvclient + (" AND iProductcode IN(" + _listcontract[row].inProductcode + ") ");
                                strlsttocsvclient = strlsttocsvclient + (" AND iMarkID IN(" + _listcontract[row].inInstMark + ") ");
                                strlsttocsvclient = strlsttocsvclient + (lcTerminalfilter + " ) " + Condition);
                                //
                                strlsttocsvscrip = strlsttocsvscrip + ("( cClearexchcode = '" + _listcontract[row].icExchCode + "' AND cClearbookTypeCode = '" + _listcontract[row].icBooktypecode + "' AND iClearvallan = '" + _listcontract[row].inVallan + "' ) " + Condition);
                            }
                            // Event clauses match iTradetype to the product code.
                            // strlsttocsvclientclientevent compares the trade-side values with the
                            // clearing columns.
                            strlsttocsvscripevent = strlsttocsvscripevent + ("( icExchCode = '" + _listcontract[row].icExchCode + "' AND icBooktype = '" + _listcontract[row].icBooktypecode + "' AND iVallan = '" + _listcontract[row].inVallan + "' ");
                            strlsttocsvscripevent = strlsttocsvscripevent + (" AND iTradetype ='" + _listcontract[row].inProductcode + "' AND iMarkID IN(" + _listcontract[row].inInstMark + ") ) " + Condition);
                            strlsttocsvclientclientevent = strlsttocsvclientclientevent + ("( cClearExchCode ='" + _listcontract[row].icExchCode + "' AND cClearbookTypeCode ='" + _listcontract[row].icBooktypecode + "' AND nClearvallan = '" + _listcontract[row].inVallan + "' ");
                            strlsttocsvclientclientevent = strlsttocsvclientclientevent + (" AND iTradetype ='" + _listcontract[row].inProductcode + "' ) " + Condition);
                            strlsttocsvEventclient = strlsttocsvEventclient + ("( icExchCode = '" + _listcontract[row].icExchCode + "' AND icBooktype = '" + _listcontract[row].icBooktypecode + "' AND iVallan = '" + _listcontract[row].inVallan + "' ) " + Condition);
                            strlsttocsvEvent = strlsttocsvEvent + ("( icExchCode = '" + _listcontract[row].icExchCode + "' AND icBooktype = '" + _listcontract[row].icBooktypecode + "' AND iVallan = '" + _listcontract[row].inVallan + "' ");
                            strlsttocsvEvent = strlsttocsvEvent + (" AND iProductcode IN(" + _listcontract[row].inProductcode + ") ) " + Condition);

                            // Puts a comma between rows but not after the last one, so two rows
                            // give a client list like "C1,C2".
                            var Separator = (row != _listcontract.Count - 1) ? "," : string.Empty;
                            // The codes are appended to whatever tcClientfilter and tcScripfilter
                            // the caller passed, because this path does not clear them first.
                            tcClientfilter = tcClientfilter + (_listcontract[row].icClientcode + Separator);
                            tcScripfilter = tcScripfilter + (_listcontract[row].icScripcode + Separator);
                            // tcExch collects every row's exchange with duplicates kept, for
                            // example "X,X,Y" for three rows.
                            tcExch = tcExch + Convert.ToString(_listcontract[row].icExchCode) + Separator;
                            // tcLdExchCode is overwritten on each row, so it ends as the last
                            // row's exchange operation with no separator.
                            tcLdExchCode = Convert.ToString(_listcontract[row].icExchOperation) + Separator;
                        }
                    }
                    // The combined strings are wrapped once, and an empty string becomes "()".
                    strlsttocsv = "(" + strlsttocsv + ")";
                    strlsttocsvclient = "(" + strlsttocsvclient + ")";
                    strlsttocsvscrip = "(" + strlsttocsvscrip + ")";
                    strlsttocsvscripevent = "(" + strlsttocsvscripevent + ")";
                    strlsttocsvclientclientevent = "(" + strlsttocsvclientclientevent + ")";
                    strlsttocsvEventclient = "(" + strlsttocsvEventclient + ")";
                    strlsttocsvEvent = "(" + strlsttocsvEvent + ")";
                    vpDataSet = new DataSet();
                    vpZipfile = new Model.clsZipFile();
                    lcAttchmentfile = string.Empty;
                    bSEMergeOrders = new List<string>();
                    if (tnNewformat.Equals(1))
                    {
                        // Uses the same MergedContract call as the per-group path, but with the
                        // caller's tcBuysellindicator and the joined exchange list.
                        tnMethodType = 2;
                        string firmdetails = string.Empty;
                        string folderpath = string.Empty;

                        vpZipfile = new bllContracts(CurrUserObj).MergedContract(strlsttocsv, strlsttocsvclient, strlsttocsvscrip, strlsttocsvEvent, strlsttocsvEventclient, strlsttocsvscripevent,
                            strlsttocsvclientclientevent, tcClientfilter, tcExch, tdTrandate, tnPrintbouncedcontract, tnOnlyfailures, tnMethodType, tlOnline, tcLdExchCode, tcScripfilter,
                            tnSortorder, 1, 0.0, 0.0, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcstrlist, 0, "", "", "",
                        0, out vpDataSet, out lcAttchmentfile, out bSEMergeOrders, out firmdetails, tblasttradedt, out folderpath, tnContractVallan, "", "", tcOutput, "", "", 0, "",
                            tnNoofCopies, tnGSTContract, tcBuysellindicator, 0, tnEnableclearcorp, 0, 0, 0, 0, true, false, true, tnClearingmethod,tnPrintAnnx, tnPrintsummary,0,"");
                        // As on the per-group path, lcExchOperation receives the attachment name
                        // MergedContract returned.
                        tcLdExchCode = lcAttchmentfile;
                        // For the download and common output types, the attachment becomes the zip
                        // name under the download folder. Otherwise the first merged order file is
                        // used when one exists.
                        if (tcOutput.Equals(Constants.TYPE_DOWNLOAD) || tcOutput.Equals(Constants.TYPE_COMMON))
                        {
                            var lcFileZipFolder = bllBase.getDownloadPath("", false) + vpZipfile.ZipName;
                            lcAttchmentfile = lcFileZipFolder;

                        }
                        else if (bSEMergeOrders.Count > 0)
                        {
                            lcAttchmentfile = bSEMergeOrders[0];
                        }
                    }
                    // tcBooktypecode and tcBooktype are still empty on this path. Only this entry
                    // carries the zip object.
                    model.Add(new Outputtable()
                    {
                        lcExch = tcExch,
                        lcBooktypecode = tcBooktypecode,
                        lcBooktype = tcBooktype,
                        lcFilename = lcAttchmentfile,
                        lcExchOperation = tcLdExchCode,
                        lodosfile = vpZipfile
                    });



                }
            }
            // Returned after the output phase. The list is empty when output was "E", and on the
            // combined path it holds a single entry.
            return model;
        }
    }
}
