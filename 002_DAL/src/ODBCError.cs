/*
 * Turns raw database, driver and runtime error text into a short message for the user, logging the
 * raw text first. The one static method keeps no state between calls and tests the text with
 * case-sensitive substring searches in a fixed order. Most tests form one long if/else chain in
 * which the first match wins and the rest are skipped. Text that matches none of them reaches a
 * run of separate ifs, each reading the text as the step before left it. Every non-null result
 * then passes a few last checks. Text that nothing matches comes back unchanged, and a few
 * patterns yield an empty string.
 */
using System;
using System.Linq;
namespace DAL
{
   /// <summary>
   /// ErrorList is static and needs no instance; neither the base class nor the constructor below
   /// takes part in the mapping.
   /// </summary>
   public class ODBCError :DalDispose
    {
       /// <summary>
       /// The class declares no fields, so there is nothing here to set up.
       /// </summary>
       public ODBCError()
       {

       }

       /// <summary>
       /// Returns the text to show for laOdbcerror. That is a fixed message when a known pattern is
       /// found, or a piece cut from the input for truncation, whitelist and value-too-large texts.
       /// It is an empty string for a few patterns, or the input itself when nothing matches. A
       /// null argument never gets a result: the mapping is skipped and, at the latest, the first
       /// Contains after it throws NullReferenceException.
       /// </summary>
       public static  string ErrorList(string laOdbcerror)
       {
           // The raw text is written to the log before any replacement. The log therefore always
           // keeps the original wording, even when the user only sees a short message or an empty
           // string. The file, under the download folder, is named AldeRia_ followed by
           // getFileName.
           bllBase.FileWrite("AldeRia_" + bllBase.getFileName(), laOdbcerror);
           // The checks rewrite strOdbcError and keep laOdbcerror untouched. That lets the Access
           // violation branch fall back to the unaltered input after earlier steps have changed
           // the working copy.
           string strOdbcError = laOdbcerror;

           // Every non-null text enters this block. Only a text that holds YEAR_TABLE wrapped in
           // single quotes takes the first branch; YEAR_TABLE without the quotes, or in another
           // letter case, goes on through the checks after it.
           if (strOdbcError != null)
           {
               // These first tests form the outer chain, and its last else holds all the other
               // checks, so a match here skips every test inside that else. The test for
               // 'undefined' is lower case and matches anywhere: a message that merely mentions an
               // undefined value also becomes Database is Down.
               if (strOdbcError.Contains("'YEAR_TABLE'"))
               { strOdbcError = "Server details Entered in Global Settings is Not Correct"; }
               else if (strOdbcError.Contains("undefined")) { strOdbcError = "Database is Down"; }

               else if (strOdbcError.Contains("Unable to connect to any of the specified MySQL hosts"))
               { strOdbcError = "Server details Entered is Not Correct"; }

               else if (strOdbcError.Contains("Unknown database"))
               { strOdbcError = "Entered Database Name in Global Settings is Not Correct"; }
               else
               {
                   // Reached only when none of the four outer tests matched. Three timeout
                   // wordings share one message. The third keeps its trailing space, so text where
                   // 'slow' is followed directly by a period or a line break does not match it.
                   if (strOdbcError.Contains("Lock wait timeout exceeded") || strOdbcError.Contains("Timeout expired") || strOdbcError.Contains("operation or network is slow "))
                   {
                       strOdbcError = "Process Terminated Due to Time Out";
                   }
                   else
                   {
                       // Only capital-T 'Transaction' matches, so 'Transaction failed' gives the
                       // retry message. A sentence about 'the previous transaction' passes on and
                       // is matched much further down. ORA-01555 and 'Operation cancelled by user'
                       // share the same retry message.
                       if (strOdbcError.Contains("Transaction") || strOdbcError.Contains("ORA-01555") || strOdbcError.Contains("Operation cancelled by user"))
                       {
                           strOdbcError = "Transaction Error. Please try again";
                       }
                       else
                       {
                           // Order matters here: any text still unmatched that holds 'Error' or
                           // 'error' gets the generic message, and the chain stops. Every test
                           // further down therefore only receives text holding neither spelling.
                           // Capital 'ERROR' still passes this point, since the search is
                           // case-sensitive.
                           if (strOdbcError.Contains("Error") || strOdbcError.Contains("error"))
                           {
                               strOdbcError = "Process Terminated For Unknown Reason";
                           }
                           else
                           {
                               // Four wordings about a refused, lost or closed connection, plus
                               // the time-zone text, all give Connection Lost. The time-zone
                               // pattern includes its colon, so the text must have a colon right
                               // after 'time zone'.
                               if (strOdbcError.Contains("Connection refused") || strOdbcError.Contains("Unknown or incorrect time zone:") || strOdbcError.Contains("The connection to the server was lost") || strOdbcError.Contains("Network error:") || strOdbcError.Contains("Connection closed"))
                               { strOdbcError = "Connection Lost"; }

                               else
                               {
                                   // Any of these four phrases sends the user to choose the
                                   // current year database. Each is a plain substring, so
                                   // apostrophe_Ip also matches when it sits inside a longer
                                   // identifier.
                                   if (strOdbcError.Contains("Unknown column") || strOdbcError.Contains("apostrophe_Ip") || strOdbcError.Contains("Unknown system variable") || strOdbcError.Contains("unknown resolution query"))

                                   { strOdbcError = "This is Dummy Database. Please select current year database in global settings"; }
                                   else
                                   {
                                       // Only 'Access denied' with a capital A counts. The whole
                                       // text is replaced, so any user, host or object named after
                                       // the phrase is dropped. The result is the bare phrase with
                                       // a period.
                                       if (strOdbcError.Contains("Access denied"))
                                       { strOdbcError = "Access denied."; }

                                       else
                                       {
                                           // Either of the two literal character sequences, or the
                                           // phrase Handle invalid, reduces the whole text to that
                                           // phrase.
                                           if (strOdbcError.Contains("â<80><9c>") || strOdbcError.Contains("â<80>") || strOdbcError.Contains("Handle invalid"))
                                           { strOdbcError = "Handle invalid"; }

                                           else
                                           {
                                               // Two spaces in a row anywhere in the text are
                                               // enough for this catch-all, so every later test
                                               // only sees text without a double space. The second
                                               // alternative needs one exact text, its fixed
                                               // figures, quote and three CRLF pairs included.
                                               if (strOdbcError.Contains("  ") || strOdbcError.Contains("Number of returned rows exceeds specified size for parameterized query (Row Size=775;Specified_Size=0;Returned_Rows=100)." + "\'\r\n\r\n\r\n"))
                                               { strOdbcError = "Please contact system administrator"; }
                                               else
                                               {
                                                   // Both names must appear, in any order and anywhere
                                                   // in the text; a text naming only one of them moves
                                                   // on. Since these are substrings, a longer name that
                                                   // contains TRADE_DATE also counts.
                                                   if (strOdbcError.Contains("ACTION_HISTORY") && strOdbcError.Contains("TRADE_DATE"))
                                                   {
                                                       strOdbcError = "Entered Date is Not Correct!!!";
                                                   }
                                                   else
                                                   {
                                                       // The replacement is the searched sentence itself.
                                                       // Anything around it, such as a stack trace, is
                                                       // dropped and only that sentence is returned.
                                                       if (strOdbcError.Contains("Object reference not set to an instance of an object"))
                                                       { strOdbcError = "Object reference not set to an instance of an object"; }

                                                       else
                                                       {
                                                           // Only this full Oracle connect-timeout text
                                                           // matches. The chain tests it before the broader
                                                           // ORA_Connect check in the final run of ifs, so this
                                                           // exact text gets the network message rather than
                                                           // the login-again one.
                                                           if (strOdbcError.Contains("ORA_Connect:(OPEN) Unable to connect to Oracle Server: ORA-12170 - TNS:Connect timeout occurred"))
                                                           { strOdbcError = "Network Error. Please try again."; }
                                                           else
                                                           {
                                                               // Three transport-level wordings share one message.
                                                               // Each is matched anywhere in the text, so a longer
                                                               // message that contains the first wording stops
                                                               // here, whatever follows it.
                                                               if (strOdbcError.Contains("Unable to read data from the transport connection") || strOdbcError.Contains("An existing connection was forcibly closed by the remote host") || strOdbcError.Contains("general network error"))
                                                               { strOdbcError = "Database Connection Refused By Remote Host"; }

                                                               else
                                                               {
                                                                   // Both concurrency wordings include their closing
                                                                   // period; text without that period moves on to later
                                                                   // tests.
                                                                   if (strOdbcError.Contains("Optimistic concurrency check failed.") || strOdbcError.Contains("The object state has been changed by another user or group of users."))
                                                                   { strOdbcError = "Network error, please try again"; }

                                                                   else
                                                                   {
                                                                       if (strOdbcError.Contains("fbm.account_order_lock: ERROR:  deadlock detected.") || strOdbcError.Contains("cache lookup failed for function"))
                                                                       { strOdbcError = "Database Refuses To Save The Entered Values (Deadlock)"; }
                                                                       else
                                                                       {
                                                                           // Needs the whole connect text with the seven-day
                                                                           // expiry notice. Any other ORA_Connect wording
                                                                           // continues down the chain and may reach the broader
                                                                           // connect check further on.
                                                                           if (strOdbcError.Contains("ORA_Connect:(OPEN) Unable to connect to Oracle Server: ORA-28002: the password will expire within 7 days"))
                                                                           {
                                                                               strOdbcError = "Database Password Expires In 7 Days";
                                                                           }
                                                                           else
                                                                           {
                                                                               // Gives nearly the same advice as the 'Unknown
                                                                               // column' test above, but with different wording and
                                                                               // casing, so callers can see either of the two
                                                                               // texts.
                                                                               if (strOdbcError.Contains("Invalid column name"))
                                                                               { strOdbcError = "This is Dummy Database.Please Select current Year database in Global Settings Menu"; }
                                                                               else
                                                                               {
                                                                                   // This is the standard .NET FormatException text, so
                                                                                   // any failed number parse that carries it gets this
                                                                                   // message.
                                                                                   if (strOdbcError.Contains("Input string was not in a correct format"))
                                                                                   { strOdbcError = "Numeric entry is too big.Please Enter the Corrent Input"; }
                                                                                   else
                                                                                   {
                                                                                       // Both parts are needed, in any order. 'Procedure or
                                                                                       // function p expects parameter @x' matches here
                                                                                       // because it contains 'Procedure ' with the space
                                                                                       // and also 'expects parameter'. It therefore never
                                                                                       // reaches the next test, even though it also holds
                                                                                       // 'Procedure or function'.
                                                                                       if (strOdbcError.Contains("Procedure ") && strOdbcError.Contains("expects parameter"))
                                                                                       { strOdbcError = "Procedure which you have called does not have the specified parameter"; }
                                                                                       else
                                                                                       {
                                                                                           // Lower-case 'function' only. The result survives
                                                                                           // the checks after the chain: the one there looks
                                                                                           // for 'Procedure or Function' with a capital F and
                                                                                           // would empty the text, and the one for 'PROCEDURE'
                                                                                           // needs capitals.
                                                                                           if (strOdbcError.Contains("Procedure or function"))
                                                                                           { strOdbcError = "Procedure or function has too many arguments specified"; }
                                                                                           else
                                                                                           {
                                                                                               // The output is the searched phrase itself, so only
                                                                                               // 'Data violation:No Data Found' is kept and
                                                                                               // everything around it is dropped.
                                                                                               if (strOdbcError.Contains("Data violation:No Data Found"))
                                                                                               { strOdbcError = "Data violation:No Data Found"; }
                                                                                               else
                                                                                               {
                                                                                                   // This is the standard .NET text of an exception
                                                                                                   // raised outside managed code; any text carrying it
                                                                                                   // gets the login-again message.
                                                                                                   if (strOdbcError.Contains("External component has thrown an exception"))
                                                                                                   { strOdbcError = "Network error, please login again"; }
                                                                                                   else
                                                                                                   {
                                                                                                       // Matches one exact pool text, its fixed host and
                                                                                                       // port included. The same wording for any other host
                                                                                                       // or port is not caught here and moves on.
                                                                                                       if (strOdbcError.Contains("Failed to acquire a connection to db host: 172.16.0.1 on port:3307 from the pool"))
                                                                                                       { strOdbcError = "System could not connect Database Apllication, please try again"; }
                                                                                                       else
                                                                                                       {
                                                                                                           if (strOdbcError.Contains(@"Error 0, Read 0 bytes while expecting 4"))
                                                                                                           { strOdbcError = "System Could Not Read Expected Data From Database, Please Try Again!!!"; }

                                                                                                           else
                                                                                                           {
                                                                                                               // 'System.TimeoutException:' is how that type
                                                                                                               // appears at the start of an exception's ToString
                                                                                                               // output, so a logged TimeoutException lands here.
                                                                                                               // The next test gives the same message for another
                                                                                                               // wording.
                                                                                                               if (strOdbcError.Contains("System.TimeoutException:"))
                                                                                                               { strOdbcError = "For a long time,waiting for a response from database."; }

                                                                                                               else
                                                                                                               {
                                                                                                                   if (strOdbcError.Contains("Failed to Communicate with database server"))
                                                                                                                   { strOdbcError = "For a long time,waiting for a response from database."; }

                                                                                                                   else
                                                                                                                   {
                                                                                                                       // Keeps the sentence but drops its final period and
                                                                                                                       // all surrounding text.
                                                                                                                       if (strOdbcError.Contains("This save was abandoned by a userexit."))
                                                                                                                       { strOdbcError = "This save was abandoned by a userexit"; }

                                                                                                                       else
                                                                                                                       {
                                                                                                                           if (strOdbcError.Contains("error 0xc00a0820") || strOdbcError.Contains("Unable to read data from the transport connection: Net_Error"))
                                                                                                                           { strOdbcError = "Database Connection Refused By Remote Host (Communication Error)"; }

                                                                                                                           else
                                                                                                                           {
                                                                                                                               // Only the PREPARED form of ORA-14051 with this
                                                                                                                               // exact wording is matched.
                                                                                                                               if (strOdbcError.Contains("ORA_PrepareSql:(PREPARED) ORA-14051: invalid table PARTITION clause"))
                                                                                                                               { strOdbcError = "Invalid table PARTITION clause"; }

                                                                                                                               else
                                                                                                                               {
                                                                                                                                   // Matches ORA-01031 with its wording, whatever
                                                                                                                                   // operation precedes it, and asks the user to
                                                                                                                                   // contact the DBA.
                                                                                                                                   if (strOdbcError.Contains("ORA-01031: insufficient privileges"))
                                                                                                                                   { strOdbcError = "System is Unable to Access the Database. Please Contact Oracle DBA"; }

                                                                                                                                   else
                                                                                                                                   {
                                                                                                                                       if (strOdbcError.Contains("ORA_ExecuteSql:(PREPARED) ORA-20001: http error, error number 44") || strOdbcError.Contains("Http_GetReq:UTL_HTTP.ERR: unable to make connection"))
                                                                                                                                       {
                                                                                                                                           strOdbcError = "Unable to Download data from CDSL Website.Please mail to support@vendor.example";
                                                                                                                                       }
                                                                                                                                       else
                                                                                                                                       {
                                                                                                                                           // 'Oracle database OCI' is a prefix, so any text
                                                                                                                                           // containing it stops here, whatever call or code
                                                                                                                                           // follows. The second alternative needs one fixed
                                                                                                                                           // connect-failure text.
                                                                                                                                           if (strOdbcError.Contains("Oracle database OCI") || strOdbcError.Contains("Failed to connect to target https://trustcdsl.co.in/sms/smsLoginPage.html"))
                                                                                                                                           {
                                                                                                                                               strOdbcError = "Unable to Download data from CDSL Website.Please try again by clicking retry button";
                                                                                                                                           }
                                                                                                                                           else
                                                                                                                                           {
                                                                                                                                               // Only the PREPARED form of ORA-00933 is matched;
                                                                                                                                               // the message points the user to their filter or
                                                                                                                                               // JSON import.
                                                                                                                                               if (strOdbcError.Contains("ORA_PrepareSql:(PREPARED) ORA-00933: SQL command not properly ended"))
                                                                                                                                               {
                                                                                                                                                   strOdbcError = "Please recheck your condition filter / import json";
                                                                                                                                               }
                                                                                                                                               else
                                                                                                                                               {
                                                                                                                                                   // 'Operation is not valid' is the start of the
                                                                                                                                                   // standard .NET InvalidOperationException text. Any
                                                                                                                                                   // such exception text that reaches this point
                                                                                                                                                   // therefore gets the download-credentials message.
                                                                                                                                                   if (strOdbcError.Contains("Download URL is not properly formatted") || strOdbcError.Contains("Operation is not valid") || strOdbcError.Contains("The remote server returned an error"))
                                                                                                                                                   {
                                                                                                                                                       strOdbcError = "Unable to Download data from CDSL Website.Please check entered ID and password. If entered credential is valid then website is down.Please try again some time later";
                                                                                                                                                   }
                                                                                                                                                   else
                                                                                                                                                   {
                                                                                                                                                       // This sentence uses lower-case 'transaction', so it
                                                                                                                                                       // passed the capital-T Transaction test above and is
                                                                                                                                                       // only matched here. The message keeps the request
                                                                                                                                                       // to retry.
                                                                                                                                                       if (strOdbcError.Contains("The previous transaction has been rolled back by the database system and should be retried."))
                                                                                                                                                       {
                                                                                                                                                           strOdbcError = "The previous transaction has been rolled back by the database system and is required to retried.Please try again";
                                                                                                                                                       }
                                                                                                                                                       else
                                                                                                                                                       {
                                                                                                                                                           // This is the standard .NET ArgumentException text,
                                                                                                                                                           // so any argument failure carrying it that reaches
                                                                                                                                                           // here becomes the downloading message.
                                                                                                                                                           if (strOdbcError.Contains("Value does not fall within the expected range."))
                                                                                                                                                           {
                                                                                                                                                               strOdbcError = "Error while downloading data, Please Wait...";
                                                                                                                                                           }
                                                                                                                                                           else
                                                                                                                                                           {
                                                                                                                                                               // Only the CallableStmt form of ORA-01422 with this
                                                                                                                                                               // wording is matched.
                                                                                                                                                               if (strOdbcError.Contains("ORA_CallableStmt:(EXECUTED) ORA-01422: exact fetch returns more than requested number of rows"))
                                                                                                                                                               {
                                                                                                                                                                   strOdbcError = "T+1 Demat Execution Pending. Please contact System Administrator";
                                                                                                                                                               }

                                                                                                                                                               else
                                                                                                                                                               {
                                                                                                                                                                   // Any quoted name that starts with 'UTL_H in upper
                                                                                                                                                                   // case matches the short middle pattern, so several
                                                                                                                                                                   // quoted UTL_HTTP names stop here. The search is
                                                                                                                                                                   // case-sensitive, so the mixed-case
                                                                                                                                                                   // 'Utl_Http.BEGIN_REQUEST' needs its own pattern.
                                                                                                                                                                   if (strOdbcError.Contains("'Utl_Http.BEGIN_REQUEST'") || strOdbcError.Contains("'UTL_H") || strOdbcError.Contains("'UTL_HTTP.GET_RESPONSE: "))
                                                                                                                                                                   {
                                                                                                                                                                       strOdbcError = "Something Went Wrong. Please Try Again!!!";
                                                                                                                                                                   }

                                                                                                                                                                   else
                                                                                                                                                                   {
                                                                                                                                                                       // This exact fragment, spaces around the comma
                                                                                                                                                                       // included, gives Invalid Credentials.
                                                                                                                                                                       if (strOdbcError.Contains("here = false , PBKDF2WithHmacSHA1"))
                                                                                                                                                                       {
                                                                                                                                                                           strOdbcError = "Invalid Credentials";
                                                                                                                                                                       }

                                                                                                                                                                       else
                                                                                                                                                                       {
                                                                                                                                                                           // Matches only this exact text, with the operator
                                                                                                                                                                           // name and the cast message together in this order.
                                                                                                                                                                           if (strOdbcError.Contains("operator: at_rows_refresh( at_rows ), Msg: Specified cast is invalid."))
                                                                                                                                                                           {
                                                                                                                                                                               strOdbcError = "Invalid Cast, portfolio dashboard page needs refresh";
                                                                                                                                                                           }

                                                                                                                                                                           else
                                                                                                                                                                           {
                                                                                                                                                                               // 'a valid month' is a bare phrase, so any text
                                                                                                                                                                               // containing it gets the invalid date message, for
                                                                                                                                                                               // example 'not a valid month'. The other three
                                                                                                                                                                               // alternatives need their ORA prefixes.
                                                                                                                                                                               if (strOdbcError.Contains("ORA_PrepareSql:(EXECUTED) ORA-01843:") || strOdbcError.Contains("a valid month") || strOdbcError.Contains("ORA_PrepareSql:(EXECUTED) ORA-01900:") || strOdbcError.Contains("Message: ORA-01900: invalid key word "))
                                                                                                                                                                               {
                                                                                                                                                                                   strOdbcError = "You have entered invalid date";
                                                                                                                                                                               }

                                                                                                                                                                               else
                                                                                                                                                                               {
                                                                                                                                                                                   // Only this exact ORA-04068 and ORA-04061 pair in
                                                                                                                                                                                   // the COMMIT form is matched.
                                                                                                                                                                                   if (strOdbcError.Contains("ORA_COMMIT:(COMMITED) ORA-04068: existing state of packages has been discarded ORA-04061: existing state of package body"))
                                                                                                                                                                                   {
                                                                                                                                                                                       strOdbcError = "Hold On!!!!!!!!.....";
                                                                                                                                                                                   }
                                                                                                                                                                                   else
                                                                                                                                                                                   {
                                                                                                                                                                                       // Last else of the chain: the steps below run only
                                                                                                                                                                                       // for text that no test above matched. Unlike the
                                                                                                                                                                                       // chain, they are separate ifs, each reading the
                                                                                                                                                                                       // text as the step before left it. A truncation text
                                                                                                                                                                                       // is cut to one line. 'String is too
                                                                                                                                                                                       // long\r\nname\r\n' splits into three parts; the
                                                                                                                                                                                       // second, 'name\r', is chosen and becomes 'nameYour
                                                                                                                                                                                       // input word count is:'.
                                                                                                                                                                                       if (strOdbcError.Contains("String or binary data would be truncated") || strOdbcError.Contains("String is too long"))
                                                                                                                                                                                       {
                                                                                                                                                                                           string[] strSplit = strOdbcError.Split('\n');
                                                                                                                                                                                           // Index 1 is the second line, so the first line is
                                                                                                                                                                                           // dropped even when the pattern was found there, and
                                                                                                                                                                                           // any third or later line is dropped too.
                                                                                                                                                                                           string errConut = strSplit.Length > 1 ? strSplit[1] : strSplit[0];
                                                                                                                                                                                           // Removing both fragments empties a line that reads
                                                                                                                                                                                           // 'The statement has been terminated.'. The first
                                                                                                                                                                                           // Replace leaves 'has been terminated.', which the
                                                                                                                                                                                           // second removes, so the result can be an empty
                                                                                                                                                                                           // string.
                                                                                                                                                                                           strOdbcError = (errConut.Replace("The statement ", "").Replace("has been terminated.", ""));
                                                                                                                                                                                           // Each carriage return becomes the label. CRLF input
                                                                                                                                                                                           // gets it appended right after the chosen line's
                                                                                                                                                                                           // text with no space, while text split on bare line
                                                                                                                                                                                           // feeds gets no label.
                                                                                                                                                                                           strOdbcError = strOdbcError.Replace("\r", "Your input word count is:");
                                                                                                                                                                                       }
                                                                                                                                                                                       // Runs on the text as the truncation step left it,
                                                                                                                                                                                       // so a cut that dropped this sentence leaves it
                                                                                                                                                                                       // unmatched. A match replaces the whole text with
                                                                                                                                                                                       // the FlagNo message.
                                                                                                                                                                                       if (strOdbcError.Contains("Invalid columns used in Insert, Select or Update request. Operation terminated."))
                                                                                                                                                                                       { strOdbcError = "Invalid InterShareHolder_FlagNo, Please enter FlagNo like NSDL INTT value"; }
                                                                                                                                                                                       // Keeps only what lies between the first and second
                                                                                                                                                                                       // double quote: for Class "A.B" must be listed, add
                                                                                                                                                                                       // it to the serialization whitelist, the result is
                                                                                                                                                                                       // A.B. A text with this phrase but no double quote
                                                                                                                                                                                       // splits into one part, and index 1 throws
                                                                                                                                                                                       // IndexOutOfRangeException.
                                                                                                                                                                                       if (strOdbcError.Contains("add it to the serialization whitelist"))
                                                                                                                                                                                       { strOdbcError = strOdbcError.Split('\"')[1]; }
                                                                                                                                                                                       // Only text that still holds 'Access violation'
                                                                                                                                                                                       // enters this inner chain, where the first match
                                                                                                                                                                                       // wins. Its patterns count only together with that
                                                                                                                                                                                       // phrase: a Segoe UI text without 'Access violation'
                                                                                                                                                                                       // is left untouched by this block.
                                                                                                                                                                                       if (strOdbcError.Contains("Access violation"))
                                                                                                                                                                                       {

                                                                                                                                                                                           // An access violation that mentions the Segoe UI
                                                                                                                                                                                           // font asks the user to install the font file.
                                                                                                                                                                                           if (strOdbcError.Contains("Segoe UI"))
                                                                                                                                                                                           { strOdbcError = "Please install SEGOEUI.TTF"; }
                                                                                                                                                                                           else
                                                                                                                                                                                           {
                                                                                                                                                                                               if (strOdbcError.Contains("'UTL_HTTP.READ_TEXT': ORA-29275: partial multibyte character"))
                                                                                                                                                                                               { strOdbcError = "Unable to download. Please try again"; }

                                                                                                                                                                                               else
                                                                                                                                                                                               {
                                                                                                                                                                                                   // The whole text is reduced to the bare word
                                                                                                                                                                                                   // TowSummaryToExcelOleDb.
                                                                                                                                                                                                   if (strOdbcError.Contains("TowSummaryToExcelOleDb"))
                                                                                                                                                                                                   { strOdbcError = "TowSummaryToExcelOleDb"; }

                                                                                                                                                                                                   else
                                                                                                                                                                                                   {
                                                                                                                                                                                                       if (strOdbcError.Contains("'UTL_HTTP.GET_RESPONSE':"))
                                                                                                                                                                                                       { strOdbcError = "Connection Refused. Please try again"; }

                                                                                                                                                                                                       else
                                                                                                                                                                                                       {
                                                                                                                                                                                                           // Needs the quoted SEBI IPV name with its single
                                                                                                                                                                                                           // quotes.
                                                                                                                                                                                                           if (strOdbcError.Contains("'SEBI IPV FTP Download from NSDL'"))
                                                                                                                                                                                                           { strOdbcError = "SEBI IPV FTP Download from NSDL. Please try again"; }

                                                                                                                                                                                                           else
                                                                                                                                                                                                           {
                                                                                                                                                                                                               // Any access violation naming OleDatabase, even
                                                                                                                                                                                                               // inside a longer word, gives the Excel connection
                                                                                                                                                                                                               // message.
                                                                                                                                                                                                               if (strOdbcError.Contains("OleDatabase"))
                                                                                                                                                                                                               { strOdbcError = "Unable to open Excel Connection"; }

                                                                                                                                                                                                               else
                                                                                                                                                                                                               {
                                                                                                                                                                                                                   if (strOdbcError.Contains("'Utl_Http.BEGIN_REQUEST'"))
                                                                                                                                                                                                                   { strOdbcError = "'Please Check Internet Connection'"; }

                                                                                                                                                                                                                   else
                                                                                                                                                                                                                   {
                                                                                                                                                                                                                       // Either the ORA-01950 prefix or the literal
                                                                                                                                                                                                                       // MM-DD-YYYY anywhere in the text asks for that date
                                                                                                                                                                                                                       // format.
                                                                                                                                                                                                                       if (strOdbcError.Contains("ORA_PrepareSql:(PREPARED) ORA-01950: C") || strOdbcError.Contains("MM-DD-YYYY"))
                                                                                                                                                                                                                       { strOdbcError = "Please Enter MM-DD-YYYY Format Date"; }
                                                                                                                                                                                                                       else
                                                                                                                                                                                                                       {
                                                                                                                                                                                                                           // Like the tests around it, this is reached only for
                                                                                                                                                                                                                           // text that also holds 'Access violation'.
                                                                                                                                                                                                                           if (strOdbcError.Contains("ORA_PrepareSql:(PREPARED) ORA-00942: table or view does not exist"))
                                                                                                                                                                                                                           { strOdbcError = "Table or View does not exist"; }

                                                                                                                                                                                                                           else
                                                                                                                                                                                                                           {
                                                                                                                                                                                                                               // When no test in this inner chain matches, the else
                                                                                                                                                                                                                               // below puts back the raw input. That undoes any
                                                                                                                                                                                                                               // rewrite by the truncation or whitelist step whose
                                                                                                                                                                                                                               // result still contained 'Access violation', so the
                                                                                                                                                                                                                               // caller sees the original text.
                                                                                                                                                                                                                               if (strOdbcError.Contains("ORA_PrepareSql:(PREPARED) ORA-01789: qu"))
                                                                                                                                                                                                                               { strOdbcError = "Please Check Your Query. Expression must have same datatype as corresponding expression."; }
                                                                                                                                                                                                                               else { strOdbcError = laOdbcerror; }
                                                                                                                                                                                                                           }
                                                                                                                                                                                                                       }
                                                                                                                                                                                                                   }
                                                                                                                                                                                                               }
                                                                                                                                                                                                           }
                                                                                                                                                                                                       }
                                                                                                                                                                                                   }
                                                                                                                                                                                               }
                                                                                                                                                                                           }

                                                                                                                                                                                       }
                                                                                                                                                                                       // str refers to the same text as strOdbcError at
                                                                                                                                                                                       // this point; only the next test reads it.
                                                                                                                                                                                       string str = strOdbcError;

                                                                                                                                                                                       // An empty string here stays empty to the end.
                                                                                                                                                                                       // Contains with a non-empty pattern is false on an
                                                                                                                                                                                       // empty string, so no later test matches and the
                                                                                                                                                                                       // method returns an empty string.
                                                                                                                                                                                       if (str.Contains(" rows refer to key beginning "))
                                                                                                                                                                                           strOdbcError = "";

                                                                                                                                                                                       // The ifs from here test the text as rewritten so
                                                                                                                                                                                       // far. None of the fixed messages they set contains
                                                                                                                                                                                       // a later pattern, so in practice the first test to
                                                                                                                                                                                       // match decides the result. A text holding both
                                                                                                                                                                                       // LDCDSL and 'request is not valid' becomes Error in
                                                                                                                                                                                       // loading, and the later test no longer matches.
                                                                                                                                                                                       if (strOdbcError.Contains("Time-out occurred while waiting for buffer latch")) { strOdbcError = "Something went wrong! Your session terminates..."; }

                                                                                                                                                                                       // Matches the JDBC SQL Server syntax text and asks
                                                                                                                                                                                       // for the proper CTD format.
                                                                                                                                                                                       if (strOdbcError.Contains("com.microsoft.sqlserver.jdbc.SQLServerException: Incorrect syntax near the keyword")) { strOdbcError = "Please Enter Proper CTD Format to Execute File"; }
                                                                                                                                                                                       if (strOdbcError.Contains("Internal error during ORDER BY")) { strOdbcError = "There is some problem in Data validation.Please share the template with LD"; }
                                                                                                                                                                                       // This exact run of words, matched anywhere in the
                                                                                                                                                                                       // text, gives the technical-glitch message.
                                                                                                                                                                                       if (strOdbcError.Contains("0style3 tiny border style6 noofoptions")) { strOdbcError = "There is some technical glitch, please try once again"; }
                                                                                                                                                                                       // Any text containing LDCDSL, even inside a longer
                                                                                                                                                                                       // word, becomes Error in loading.
                                                                                                                                                                                       if (strOdbcError.Contains("LDCDSL")) { strOdbcError = "Error in loading"; }
                                                                                                                                                                                       // Lower-case 'request is not valid' anywhere gives
                                                                                                                                                                                       // the refile message.
                                                                                                                                                                                       if (strOdbcError.Contains("request is not valid")) { strOdbcError = "Request not generated properly, Please file again"; }
                                                                                                                                                                                       // Both parts are needed: the quoted type code, and
                                                                                                                                                                                       // 'Details '')' with its empty quotes and closing
                                                                                                                                                                                       // parenthesis.
                                                                                                                                                                                       if (strOdbcError.Contains("Type '42703'") && strOdbcError.Contains("Details '')"))
                                                                                                                                                                                       { strOdbcError = "Entered Query Contains Specified column does not exist."; }

                                                                                                                                                                                       // Both phrases must appear, in any order. The text
                                                                                                                                                                                       // then becomes an empty string, which no later test
                                                                                                                                                                                       // can match, so the caller receives an empty string.
                                                                                                                                                                                       if (strOdbcError.Contains("Running of sze") && strOdbcError.Contains("amount"))
                                                                                                                                                                                       { strOdbcError = ""; }
                                                                                                                                                                                       // Only the EXECUTED form of ORA-01861 followed by
                                                                                                                                                                                       // ORA-06512 is matched.
                                                                                                                                                                                       if (strOdbcError.Contains("ORA_PrepareSql:(EXECUTED) ORA-01861: literal does not match format string ORA-06512: at line"))
                                                                                                                                                                                       { strOdbcError = "Invalid date format, please change the format accordingly"; }
                                                                                                                                                                                       // Only the ORA-29257 text naming that one host is
                                                                                                                                                                                       // matched; the broader ORA-29273 test follows it.
                                                                                                                                                                                       if (strOdbcError.Contains("ORA_PrepareSql:(EXECUTED) ORA-29257: host data.provider.example unknown ORA-06512: at SYS.UTL_INADDR"))
                                                                                                                                                                                       { strOdbcError = "Unable to fetch data from server. Please file your query again"; }
                                                                                                                                                                                       if (strOdbcError.Contains("ORA_PrepareSql:(EXECUTED) ORA-29273"))
                                                                                                                                                                                       { strOdbcError = "Unable to fetch the data"; }
                                                                                                                                                                                       // Any text containing this connect prefix gets the
                                                                                                                                                                                       // login-again message. The two full connect texts
                                                                                                                                                                                       // matched earlier in the chain never arrive here, so
                                                                                                                                                                                       // they keep their own messages.
                                                                                                                                                                                       if (strOdbcError.Contains("ORA_Connect:(OPEN) Unable to connect to Oracle Server"))
                                                                                                                                                                                       { strOdbcError = "connection window expired, Please login again"; }
                                                                                                                                                                                       // 'Cannot open database' anywhere in the text gives
                                                                                                                                                                                       // the login-again message.
                                                                                                                                                                                       if (strOdbcError.Contains("Cannot open database"))
                                                                                                                                                                                       { strOdbcError = "Cannot open database , Please login again"; }
                                                                                                                                                                                       // Only the EXECUTED form of ORA-00900 is matched.
                                                                                                                                                                                       if (strOdbcError.Contains("ORA_PrepareSql:(EXECUTED) ORA-00900"))
                                                                                                                                                                                       { strOdbcError = "Not a valid command"; }
                                                                                                                                                                                       // This runs before the duplicate-key group below and
                                                                                                                                                                                       // replaces the whole text. A text holding this
                                                                                                                                                                                       // phrase therefore never gets a table-specific
                                                                                                                                                                                       // message, even if it also holds a pattern of that
                                                                                                                                                                                       // group.
                                                                                                                                                                                       if (strOdbcError.Contains("Cannot insert duplicate key in object"))
                                                                                                                                                                                       { strOdbcError = "Value already exists in Database"; }
                                                                                                                                                                                       // Any one of these duplicate-key wordings enters the
                                                                                                                                                                                       // group. The inner chain then picks a message from a
                                                                                                                                                                                       // table or script name in the text, first match
                                                                                                                                                                                       // winning, with a generic duplicate-key message as
                                                                                                                                                                                       // the fallback. For 'ORA-00001: unique constraint
                                                                                                                                                                                       // (X.PK) violated on dmcf', no earlier test matches,
                                                                                                                                                                                       // the group is entered, and dmcf gives the Closing
                                                                                                                                                                                       // Demat Position message.
                                                                                                                                                                                       if (strOdbcError.Contains("(Location --> no data) (Execution Type --> insert_delete)") || strOdbcError.Contains
                                                                                                                                                                                           ("SQL Error is: Violation of UNIQUE KEY constraint") || strOdbcError.Contains("SQL Error is: The duplicate key value is")
                                                                                                                                                                                           || strOdbcError.Contains("Violation of PRIMARY KEY constraint") || strOdbcError.Contains("Cannot insert duplicate key row in object")
                                                                                                                                                                                           || strOdbcError.Contains("ORA-00001: unique constraint (TESTUSR.AP$PI) violated") ||
                                                                                                                                                                                           strOdbcError.Contains("ORA-00001: unique constraint (CLIENTDB.AP$PI) violated") || strOdbcError.Contains("ORA-00001: unique constraint") || strOdbcError.Contains("Cannot insert duplicate key row in object") ||
                                                                                                                                                                                           strOdbcError.Contains("The duplicate key value"))
                                                                                                                                                                                       {
                                                                                                                                                                                           // T1dfm010s.sql is tested first, so a text naming
                                                                                                                                                                                           // that script together with dmcf or dmef gets the
                                                                                                                                                                                           // opening-balance message. The names are
                                                                                                                                                                                           // case-sensitive substrings, so Gst_state, for
                                                                                                                                                                                           // example, must appear with that exact casing.
                                                                                                                                                                                           if (strOdbcError.Contains("T1dfm010s.sql"))
                                                                                                                                                                                           { strOdbcError = "Opening balance for the selected financial year is already imported in y the MIS. Kindly delete and reimport to bring updated opening balance."; }
                                                                                                                                                                                           else if (strOdbcError.Contains("dmcf"))
                                                                                                                                                                                           { strOdbcError = "Closing Demat Position for this date already exists in Database "; }
                                                                                                                                                                                           else if (strOdbcError.Contains("account_types"))
                                                                                                                                                                                           { strOdbcError = "Value already exists in Database"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("dmef") || strOdbcError.Contains("T1dfm010s.sql"))
                                                                                                                                                                                           { strOdbcError = "Opening Demat Position for this date already exists in Database "; }
                                                                                                                                                                                           else if (strOdbcError.Contains("instrument_category"))
                                                                                                                                                                                           { strOdbcError = "Value already exists in Database"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("rs_ac_group_master"))
                                                                                                                                                                                           { strOdbcError = "Value already exists in Database"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("Gst_state"))
                                                                                                                                                                                           { strOdbcError = "GST State Number already exists in Database."; }
                                                                                                                                                                                           else if (strOdbcError.Contains("another operation was already in Process "))
                                                                                                                                                                                           { strOdbcError = "Please Press Execute button once again"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("Oracle database OCI call failed"))
                                                                                                                                                                                           { strOdbcError = "Please execute once in BSDA Screen"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("T1bs000s.sql"))
                                                                                                                                                                                           { strOdbcError = "Bank Details already exists in Database"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("T1dm010s.sql")) { strOdbcError = "Series Already Exist in Database"; }
                                                                                                                                                                                           else  if (strOdbcError.Contains("RIGHTS_ENTITLEMENT"))
                                                                                                                                                                                                 { strOdbcError = "Entitlements Details already exists in Database"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("T1af035s.sql") || strOdbcError.Contains("T1af010s.sql") || strOdbcError.Contains("T1dm110s.sql") || strOdbcError.Contains("T1af100s.sql") || strOdbcError.Contains("T1af030s.sql"))
                                                                                                                                                                                           { strOdbcError = "Series Already Exist in Database"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("T1ac125s.sql"))
                                                                                                                                                                                           { strOdbcError = "CM Limit Details already exists in Database"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("T1di010s.sql"))
                                                                                                                                                                                           { strOdbcError = "Instruction Series Details already exists in Database"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("scheme_master"))
                                                                                                                                                                                           { strOdbcError = "Scheme Already Exist in Database"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("T1dm210s.sql")) { strOdbcError = "Equivalant Series Already Exist in Database"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("SERIES_EQUIVALENCE"))
                                                                                                                                                                                           { strOdbcError = "Equivalant Series Already Exist in Database"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("T1ac105s.sql"))
                                                                                                                                                                                           { strOdbcError = "CM Details already exists in Database"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("T1ac150s.sql"))
                                                                                                                                                                                           { strOdbcError = "CM Base Details already exists in Database"; }
                                                                                                                                                                                           else if (strOdbcError.Contains("added to user IP list"))
                                                                                                                                                                                           { strOdbcError = "Please Wait While Freezing Status Change"; }
                                                                                                                                                                                           else { strOdbcError = "Duplicate Key found.It Failed in unique key constraint."; }
                                                                                                                                                                                       }
                                                                                                                                                                                   }


                                                                                                                                                                               }
                                                                                                                                                                           }
                                                                                                                                                                       }
                                                                                                                                                                   }
                                                                                                                                                               }
                                                                                                                                                           }
                                                                                                                                                       }
                                                                                                                                                   }
                                                                                                                                               }
                                                                                                                                           }
                                                                                                                                       }
                                                                                                                                   }
                                                                                                                               }
                                                                                                                           }
                                                                                                                       }
                                                                                                                   }
                                                                                                               }
                                                                                                           }
                                                                                                       }
                                                                                                   }
                                                                                               }
                                                                                           }
                                                                                       }
                                                                                   }
                                                                               }
                                                                           }
                                                                       }
                                                                   }
                                                               }
                                                           }
                                                       }
                                                   }
                                               }
                                           }

                                       }

                                   }

                               }

                           }
                       }
                   }
               }

           }

           // These last checks run on whatever the chain produced. None of the fixed messages
           // above contains their patterns, so they only change text that left the chain raw or
           // cut down. For a null argument the block above was skipped, and at the latest this
           // Contains call throws NullReferenceException. 'Procedure or Function' needs the
           // capital F, and such text becomes empty.
           string azStrprocedure = strOdbcError;
           if (azStrprocedure.Contains("Procedure or Function"))
           { strOdbcError = ""; }

           // Upper-case PROCEDURE anywhere also empties the text: for 'call to PROCEDURE P
           // failed', the caller gets an empty string.
           if (strOdbcError.Contains("PROCEDURE"))
           { strOdbcError = ""; }

           if (strOdbcError.Contains("ORA_PrepareSql:(PREPARED) ORA-06502: PL/SQL: numeric or value error:"))
           {
               strOdbcError = "Time of Day is not correct";
           }
           // Runs after the chain, so it only sees text that the chain left unmapped; the PREPARED
           // form of ORA-01840 then becomes the time-of-day message.
           if (strOdbcError.Contains("ORA_PrepareSql:(PREPARED) ORA-01840"))
           {
               strOdbcError = "Time Portion of the Day is not correct";
           }

           // Cuts the text to one line, as the truncation step in the chain does. 'A\r\nvalue too
           // large for column C\r\n' splits into three parts, and the second, 'value too large for
           // column C\r', is kept. Its carriage return becomes the label, giving 'value too large
           // for column CYour input word count is:'.
           if (strOdbcError.Contains("value too large for column"))

           {
               // With no line break, strSplit has a single element, and that whole text is used.
               string[] strSplit = strOdbcError.Split('\n');
               // Index 1 is the second line, so the first line is dropped even when the pattern
               // was found there.
               string errConut = strSplit.Length > 1 ? strSplit[1] : strSplit[0];
               strOdbcError = (errConut.Replace("The statement ", "").Replace("has been terminated.", ""));
               // Only carriage returns turn into the label, so text with bare line feeds comes
               // back without it.
               strOdbcError = strOdbcError.Replace("\r", "Your input word count is:");

           }
           if (strOdbcError.Contains("Invalid number format"))
           { strOdbcError = "Incorrect amount format"; }
           if (strOdbcError.Contains("Oracle database OCI call failed with error: 42000: USER ORA-00917: missing comma"))
           { strOdbcError = "Please Execute in BSDA Screen"; }
           // The returned text can be the unchanged input, part of it, a fixed message or an empty
           // string, and nothing in the return value tells the caller which.
           return (strOdbcError);

       }

    }
}
