/*
 * Turns raw ODBC driver error text into user-facing messages through one static method. Input
 * carrying the driver tag goes through an ordered chain of substring tests, where the first match
 * replaces the whole text with a fixed message. Later steps then run on whatever text results,
 * tagged or not. They pull one line out of 1826 text, normalize two conversion errors, cut text
 * around the server-message marker and apply three last replacements. Input that matches nothing
 * comes back unchanged.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Xml.Serialization;
namespace DAL
{
    /// <summary>
    /// Holds no state; all work happens in the static method below.
    /// </summary>
    public class ODBCError
    {
        /// <summary>
        /// Each step tests the current text, so a replacement made early decides which later tests
        /// can still match. A null argument throws at the first Contains call.
        /// </summary>
        public static string ErrorList(string laOdbcerror)
        {
            string lsOdbcerror = laOdbcerror;
         
            string[] ls;
            // Only text carrying the driver tag enters this chain. The else-if order sets
            // priority, so text holding both "=111" and "=107" becomes "Duplicate Record".
            if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]"))
            {
                // Each code is tested as the tag, "ISAM error" and "=" plus digits joined
                // together. Several branches also accept a bare number followed by a space
                // anywhere in the text, so any tagged text containing "615 " maps to the
                // child-records message.
                if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error" + "=111"))
                {
                    lsOdbcerror = "Duplicate Record";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error" + "=107"))
                {
                    lsOdbcerror = "Table is locked by Another User";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error" + "=615") || lsOdbcerror.Contains("615 "))
                {
                    lsOdbcerror = "Child Records Exists,To Delete This Record you have to remove child Records also";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]Not a status code"))
                {
                    // Gives the same message as the 615 branch, so either driver text produces one
                    // wording.
                    lsOdbcerror = "Child Records Exists,To Delete This Record you have to remove child Records also";
                }

                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error" + "=113") || lsOdbcerror.Contains("113 "))
                {
                    lsOdbcerror = "Parent does not exist.";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]Isam Error: -244, while attempting a lock")
                    || lsOdbcerror.Contains("244 ") || lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error" + "=244"))
                {
                    lsOdbcerror = "Unable To Lock the Records.Please Try Again.";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error" + "=136"))
                {
                    lsOdbcerror = "A query was forced to abort because of a deadlock condition. Please Try Again.";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error" + "=100"))
                {
                    lsOdbcerror = "While Saving Duplicate Records Already Exists in Database";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error" + "=703") || lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error" + "=154"))
                {
                    // Either code 703 or code 154 leads to this key-violation text.
                    lsOdbcerror = "Key violation. One or more input data will not succeed because they would create duplicate values in a unique index.";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error" + "=123") || lsOdbcerror.Contains("123 "))
                {
                    lsOdbcerror = "Lock on the requested page or record cannot be obtained because another user already has a lock on the page or record.";
                }

                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]No isam error; ISAM error"))
                {
                    lsOdbcerror = "No isam error; ISAM error guaranteed to be non-zero";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error") && lsOdbcerror.Contains("normal text file segment at end of file"))
                {
                    // This branch and the next need the general ISAM tag plus a phrase, so they
                    // only fire when no numbered ISAM code earlier in the chain matched.
                    lsOdbcerror = "A normal text file chunk/segment at end of file. The non-text blob is not complete. Please Try Saving again.";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error") && lsOdbcerror.Contains("smartblob chunk/segment physical log could not be written"))
                {
                    lsOdbcerror = "The non-text blob is not complete. Please Try Again. If Problem Persist Contact Administrator";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error" + "=167") || lsOdbcerror.Contains("167 "))
                {
                    lsOdbcerror = "Illegal operation attempted:not enough arguments or incorrect input data type. eg./entering a string inspite of numeric.";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]ISAM error" + "=115") || lsOdbcerror.Contains("115 "))
                {
                    lsOdbcerror = "Query cannot acquire required table lock";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]Transaction phase mismatch; SET TRANSACTION must preceed BEGIN WORK or DDL w"))
                {
                    lsOdbcerror = "Transaction was commited/intiated firstly and then being performed the action";
                }

                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]Smartblob space used, pblob in use.") || lsOdbcerror.Contains("308"))
                {
                    // The "308" test has no tag or trailing space, so any tagged text containing
                    // those three digits anywhere, for example inside a longer number, lands here
                    // unless an earlier branch matched.
                    lsOdbcerror = "Smartblob space space used or is in use blob space";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]") && lsOdbcerror.Contains("TableoverFlow"))
                {
                    lsOdbcerror = "Table limit reached";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]") && lsOdbcerror.Contains("Disk i/o error"))
                {
                    lsOdbcerror = "I/O error while reading or writing the system log.";
                }
                else if (lsOdbcerror.Contains("203"))
                {
                    // Like "308", "203" matches anywhere in tagged text that no earlier branch
                    // claimed.
                    lsOdbcerror = "Update failed as it had gone in dead lock";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]Value too long; Exceeds defined column length."))
                {
                    lsOdbcerror = "A character could not be converted to the database code set  or value for column exceeds column length.";
                }
                else if (lsOdbcerror.Contains("0 1826") || lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]Transaction file needs reconfig, increase low-water mark."))
                {
                    lsOdbcerror = "Maxlog parameter of onconfig file needs to be increased.";
                }
                else if (lsOdbcerror.Contains("Microsoft][ODBC Informiks driver]This table is being dropped while in use.") || lsOdbcerror.Contains("171 "))
                {
                    lsOdbcerror = "Table has been dropped while in use.";
                }
        
            }
            // By this point any text that still holds "0 1826" carried no driver tag, since the
            // chain above would already have replaced it. The second line is used when present,
            // otherwise the only line. For example, a second line of
            // "[Microsoft][ODBC Informiks driver]ASE error = (1826) text" becomes "text".
            if (lsOdbcerror.Contains("0 1826"))
            {
                ls = lsOdbcerror.Split('\n');
                // The driver tag is removed before "ASE error = ", and "(1826) " is removed after
                // both, so all three are stripped from the chosen line.
                lsOdbcerror = ls[ls.Length > 1 ? 1 : 0].Replace("[Microsoft][ODBC Informiks driver]", "").Replace("ASE error = ", "");
                lsOdbcerror = lsOdbcerror.Replace("(1826) ", "");
            }
            // These two checks run on any text, tagged or not, and collapse any message containing
            // the phrase to a fixed wording, dropping the surrounding detail.
            if (lsOdbcerror.Contains("Could not convert variant of type"))
              lsOdbcerror= "Could not convert variant of type (Null) into type (Int32) while executing";
            if (lsOdbcerror.Contains("Input string was not in a correct format"))
                lsOdbcerror="Input string was not in a correct format";

            // The trimming below applies when the marker appears at least twice. With a single
            // occurrence the text from the marker to the end is kept.
            if (lsOdbcerror.Contains("Error message from server:"))
            {
                if (lsOdbcerror.LastIndexOf("Error message from server:") > lsOdbcerror.IndexOf("Error message from server:"))
                    lsOdbcerror = lsOdbcerror.Substring(lsOdbcerror.IndexOf("Error message from server:"), lsOdbcerror.LastIndexOf("Error message from server:") - lsOdbcerror.IndexOf("Error message from server:") - 3).ToString() + "."; ;
                else
                    lsOdbcerror = lsOdbcerror.Substring(lsOdbcerror.IndexOf("Error message from server:"));

            }
            // These final replacements test the text as left by every step above, so they see the
            // trimmed or normalized form rather than the original argument.
            if (lsOdbcerror.Contains("Error :Could not convert variant of type (Null) into type (Int32) while executing '@p_data_code'"))
                lsOdbcerror = "Check Value of Remarks column you entered";

            else if (lsOdbcerror.Contains("Column (DC_ADDR_LINE2) not found in any table in the query (or SLV is undefined)"))
            {
                lsOdbcerror = "Invalid Coloumn DC_ADDR_LINE2";
            }
            else if (lsOdbcerror.Contains("Error :[Microsoft][ODBC Informiks driver]Isam Error: -1218, while a tuple (binddbd) for which a lock is being placed. "))
            {
                lsOdbcerror = "Isam Error: -1218, while a tuple (binddbd) for which a lock is being placed.";
                
            }
                
            // The result is a fixed message, a trimmed slice of the input, or the input itself
            // when no test matched.
            return lsOdbcerror;
        }
    }
}
