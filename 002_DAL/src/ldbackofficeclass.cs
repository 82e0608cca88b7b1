/*
 * Reads back-office master data from Oracle using the shared connection and adapter on an
 * ldclasslibrary object, returning a DataTable or null. Each method turns away a closed connection
 * and a 32-bit process on a 64-bit operating system, then builds an OracleCommand with BindByName
 * set and fills a new table through a new adapter stored on the library object. gcErrormessage
 * carries the failure text, the exception message, or a row-count text on success, so a null
 * return is the only sign of failure. An empty result closes the shared connection before
 * returning null, while success and exceptions leave it open.
 */
using System;
using Ldcommon;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class ldbackofficeclass : DalDispose
    {
    public ldbackofficeclass()
        { }

        /// <summary>
        /// Returns MSAJAG rows chosen by client code and client type, each column renamed by an
        /// alias; several aliases read the same source column, e.g. A.ADDR1 fills STAMPADD1TEXT,
        /// ACBANKADD1TEXT and STADD1TEXT. Returns null on failure or no match.
        /// </summary>
        public DataTable getBackOfficeI(string tcClientCode, ldclasslibrary loldclasslibrary)
        {

            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection not Open.. Please Login Again.";
                return null;
            }


            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Please Use LD32 Application On 64 Bit Machine..";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            string lcCmdtext = string.Empty;
            DataTable ldt = new DataTable();
            try
            {
                lcCmdtext = " SELECT A.EDITION BOARDTYPE,A.CLIENT1 STAMPPOETEXT ,STACLI STACLI,A.TEL STAMPNAMETEXT,STACLI STAMPHONETEXT, ";
                // TO_CHAR makes SETT_NO, DPINTNO and SETTSONO arrive as text columns whatever
                // their stored type.
                lcCmdtext = lcCmdtext + " A.ADDR1 STAMPADD1TEXT, A.ADDR2 STAMPADD2TEXT, A.ADDR3 STAMPADD3TEXT, A.CITY STAMPCITYTEXT,TO_CHAR(A.SETT_NO) STAMPPOCODETEXT, ";
                lcCmdtext = lcCmdtext + " A.PAN PANGIRNOTEXT,to_char(A.DPINTNO) DPINTNO,A.PAN  PANGIRNOTEXTN, A.BANKNAME ACBANKNAMETEXT, ";
                lcCmdtext = lcCmdtext + " A.ACNO ACNOTEXT, A.ADDR1 ACBANKADD1TEXT, A.ADDR2 ACBANKADD2TEXT, A.ADDR3 ACBANKADD3TEXT, ";
                lcCmdtext = lcCmdtext + " A.CITY ACBANKCITYTEXT, A.MICRNO ACMICRTEXT, A.CHQINAME ACBENEFTEXT, A.ADDR1 STADD1TEXT, ";
                lcCmdtext = lcCmdtext + " A.ADDR2 STADD2TEXT,A.ADDR3 STADD3TEXT,A.CITY STCITYTEXT,A.MEMBERCODE STPOCODETEXT,A.PAN STPANGIRNOTEXT ,  ";
                lcCmdtext = lcCmdtext + " A.NNMNAME NSENAMETEXT,A.MNSALIAS NSEBSEALIASTEXT,A.NNMID NSELABELTEXT,A.MUNCCODE BSEMEMBERCODETEXT,A.MUNCCODE MEMBERCODETEXT,  ";
                lcCmdtext = lcCmdtext + " A.MUNCODE BSELABELTEXTN ,to_char(A.SETTSONO) SEBISESSTEXT,to_char(A.SETTSONO) SEBINSESSTEXT,A.SEBINNAME SEBINAMETEXT ,  ";
                lcCmdtext = lcCmdtext + " A.SEBISESAILC SEBISEBIALIASTEXT,A.FMCNAME FMANAMETEXT,A.FMCFAPCODE FMCODETEXT,A.MJGID FMLABELTEXT,A.CMCNAME CMANAMETEXT ,  ";
                lcCmdtext = lcCmdtext + " A.CMCFAPCODE CMCODETEXT,A.MCXID CMLABELTEXT,A.NCDEXNAME NCXDNAMETEXT,A.NCDEXMEMID NCXDMEMCODETEXT ,  ";
                lcCmdtext = lcCmdtext + " A.NCDEXMITCODE NCXDMITCODETEXT,A.MSEID NCXDLABELTEXT,A.DPAUTHORISEDID DPTEXT,A.DPID DPIDTEXT,A.CSDLNAME DPNAMETEXT ,  ";
                lcCmdtext = lcCmdtext + " A.CSDLEXMCODE  DPMEMCODETEXT,A.MSDID DPLABELTEXT,A.SEBIPMWREGNUMBER SEBINTEXT,A.SEBIPMWNAME SEBIPMSCRNAMETEXT , ";
                lcCmdtext = lcCmdtext + " A.UINRPM UINNOTEXT,A.SEBIPMWUNIQUENO SEBIPMUNIQNOTEXT,A.OTHERREGULATORYAUTHNAME GRANAMETEXT,A.OTHERREGULATORYAUTHREGNO GRANOTEXT , ";
                // The branch list is fixed by the literal FIRM_ID 'D1' in the text; only the two
                // values below are bound.
                lcCmdtext = lcCmdtext + " A.SEBIREGNO SEBIREGTEXT, A.NSDLDPMECODE NSDLDPMCODTEXT,ASSEBANKREGNO MOARREGISNO FROM MSAJAG A WHERE A.BRANCH_CD  IN (SELECT BRANCH_CD FROM BRANCH WHERE FIRM_ID= 'D1') ";

                lcCmdtext = lcCmdtext + " AND CLIENT_CODE = :pFirmnumber ";
                // Both sides are trimmed so codes padded with spaces still compare equal.
                lcCmdtext = lcCmdtext + " AND TRIM(CL_TYPE) IN (SELECT TRIM(PARA_CD) FROM MSAJAG_PARA WHERE BRANCH_CD= :pClientCode) ";

                OracleCommand loCommand = new OracleCommand(lcCmdtext, loldclasslibrary.gcConn);
                // With binding by name, the Add order below need not follow the order of the
                // placeholders in the text.
                loCommand.BindByName = true;
                // CLIENT_CODE is compared with gcFirmnumber and MSAJAG_PARA.BRANCH_CD with
                // tcClientCode. A null value is sent as DBNull; a comparison with NULL is never
                // true, so the call ends with 'Records Not Available.'
                loCommand.Parameters.Add(new OracleParameter("pFirmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("pClientCode", (object)tcClientCode ?? DBNull.Value));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                loldclasslibrary.moDataadapter.Fill(ldt);

                // No match closes the shared connection, so a following call on the same library
                // fails the open-connection check until it is reopened.
                if (ldt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "Records Not Available.";
                    return null;
                }
                else
                {
                    // Success text, e.g. 'No. of Rows Returned.. : 1' for one row.
                    loldclasslibrary.gcErrormessage = "No. of Rows Returned.. : " + ldt.Rows.Count.ToString();
                    return ldt;
                }          

            }

            catch (Exception lcex)
            {
                loldclasslibrary.gcErrormessage = lcex.Message;
                int lcline = 0;
                // The plain 'line' test matches that word anywhere in the trace; if no 'line N'
                // follows, Groups[1].Value is empty, TryParse fails and lcline stays 0.
                if (Regex.IsMatch(lcex.StackTrace, "line"))
                {
                    if (Regex.Match(lcex.StackTrace, "line").Index > 0)
                    {
                        Int32.TryParse(Regex.Match(lcex.StackTrace, @"line (\d+)").Groups[1].Value, out lcline);
                    }
                }
                return null;
            }
         

        }

        /// <summary>
        /// Lists BROKUSE parties whose PARTY_CODE starts with the first character of tcClientName,
        /// with a readable client-type label; no firm filter is applied.
        /// </summary>
        public DataTable getGridBackOfficeI(string tcClientName, ldclasslibrary loldclasslibrary)
        {

            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection not Open.. Please Login Again.";
                return null;
            }


            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Please Use LD32 Application On 64 Bit Machine..";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            string lcCmdtext = string.Empty;
            DataTable ldt = new DataTable();
            try
            {
                lcCmdtext = lcCmdtext + " SELECT BRANCH_CD BRANCH_CD, PARTY_CODE,PARTY_NAME, ";
                // DECODE maps CLIENT_TYPE 'I' to 'Individual' and every other value, NULL
                // included, to 'Others'.
                lcCmdtext = lcCmdtext + " to_char(decode(CLIENT_TYPE,'I','Individual','Others'))BACKOFFICE_FLAG_STATUS ";
                lcCmdtext = lcCmdtext + " FROM MAIN_CLIENT.BROKUSE ";
                // All three filters must hold, and a row with NULL in any of these columns is left
                // out, since IN and = are never true for NULL.
                lcCmdtext = lcCmdtext + " WHERE TYPE_CLIENT IN ('B', 'D') ";
                lcCmdtext = lcCmdtext + " AND FLAG_STATUS IN ('A', 'S') ";
                lcCmdtext = lcCmdtext + " AND STATUS_MAPPING = 'Y' ";
                lcCmdtext = lcCmdtext + " AND PARTY_CODE LIKE :pPartyCode ";

                OracleCommand loCommand = new OracleCommand(lcCmdtext, loldclasslibrary.gcConn);
                loCommand.BindByName = true;
                // Only the first character is used: "Sharma" becomes "S%". LIKE here is
                // case-sensitive, so "sharma" gives "s%" and matches other codes. An empty or null
                // name throws at this point and ends in the catch, which returns null with the
                // exception message in gcErrormessage.
                loCommand.Parameters.Add(new OracleParameter("pPartyCode", tcClientName.Substring(0, 1) + "%"));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                // Fill's return equals Rows.Count here, as the table starts empty.
                int lnRow = loldclasslibrary.moDataadapter.Fill(ldt);

                if (ldt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "Records Not Available.";
                    return null;
                }
                else
                {
                    loldclasslibrary.gcErrormessage = "No. of Rows Returned.. : " + ldt.Rows.Count.ToString();
                    return ldt;
                }

            }

            catch (Exception lcex)
            {
                loldclasslibrary.gcErrormessage = lcex.Message;
                int lcline = 0;
                if (Regex.IsMatch(lcex.StackTrace, "line"))
                {
                    if (Regex.Match(lcex.StackTrace, "line").Index > 0)
                    {
                        Int32.TryParse(Regex.Match(lcex.StackTrace, @"line (\d+)").Groups[1].Value, out lcline);
                    }
                }
                return null;
            }           
        }

        /// <summary>
        /// Returns the NSDLDPME row whose trimmed CD equals the NSDLDPMECODE of the MSAJAG row
        /// chosen by the same client-code and client-type filters as getBackOfficeI.
        /// </summary>
        public DataTable getBackOfficeII(string tcClientCode, ldclasslibrary loldclasslibrary)
        {


            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection not Open.. Please Login Again.";
                return null;
            }


            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Please Use LD32 Application On 64 Bit Machine..";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            string lcCmdtext = string.Empty;
            DataTable ldt = new DataTable();
            try
            {
                lcCmdtext = "SELECT CD NSDLDPMECODE,SEBIPMWUNIQUENO SEBINSEPMWALIASNSDLTEXT, SEBIPMWREGNUMBERNSDL SEBINSEPMWREGNOTEXT, ";
                lcCmdtext = lcCmdtext + " OTHERREGULATORYAUTHNAMENSDL GRANAMENSDLTEXT ,  OTHERREGULATORYAUTHREGNONSDL GRANONSDLTEXT  ";
                lcCmdtext = lcCmdtext + " ,SEBIREGNONSDLTEXT SEBIREGNONSDLTEXT,GSTREGNO GSTREGNOTEXT,only_ordernsdl ONLYORDERNSDL ";
                // The subquery sits behind '=', so it must yield at most one row: none gives an
                // empty result and 'Records Not Available.', while two or more raise an Oracle
                // error that the catch turns into null with the error text in gcErrormessage.
                lcCmdtext = lcCmdtext + " FROM NSDLDPME WHERE TRIM(CD) = ( SELECT TRIM(NSDLDPMECODE) FROM MSAJAG WHERE BRANCH_CD " + " ";
                lcCmdtext = lcCmdtext + " IN (SELECT BRANCH_CD FROM BRANCH WHERE FIRM_ID= 'D1')";
                lcCmdtext = lcCmdtext + " AND CLIENT_CODE = :pFirmnumber ";
                lcCmdtext = lcCmdtext + "  AND TRIM(CL_TYPE) IN (SELECT TRIM(PARA_CD) FROM MSAJAG_PARA WHERE BRANCH_CD= :pClientCode) ) ";

                OracleCommand loCommand = new OracleCommand(lcCmdtext, loldclasslibrary.gcConn);
                loCommand.BindByName = true;
                // Bound by name as in getBackOfficeI: gcFirmnumber goes to CLIENT_CODE and
                // tcClientCode to MSAJAG_PARA.BRANCH_CD, with null values sent as DBNull.
                loCommand.Parameters.Add(new OracleParameter("pFirmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loCommand.Parameters.Add(new OracleParameter("pClientCode", (object)tcClientCode ?? DBNull.Value));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                loldclasslibrary.moDataadapter.Fill(ldt);

                // As in the other methods, no match closes the shared connection before the null
                // return.
                if (ldt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "Records Not Available.";
                    return null;
                }
                else
                {
                    loldclasslibrary.gcErrormessage = "No. of Rows Returned.. : " + ldt.Rows.Count.ToString();
                    return ldt;
                }


            }

            catch (Exception lcex)
            {
                loldclasslibrary.gcErrormessage = lcex.Message;
                int lcline = 0;
                // Same extraction as above: without a 'line N' in the trace, lcline stays 0.
                if (Regex.IsMatch(lcex.StackTrace, "line"))
                {
                    if (Regex.Match(lcex.StackTrace, "line").Index > 0)
                    {
                        Int32.TryParse(Regex.Match(lcex.StackTrace, @"line (\d+)").Groups[1].Value, out lcline);
                    }
                }
                return null;
            }


        }

    }
}
