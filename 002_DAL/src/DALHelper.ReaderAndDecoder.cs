/*
 * Runs a DbCommand and lends its DbDataReader to a BorrowReader delegate, either through an
 * Enterprise Library Database, whose wrapper is disposed when the call ends, or directly on the
 * command. One overload first skips result sets. StringDecoder maps text through an accented
 * alphabet rotated by the text's own first character and returns it in proper case.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.IO;
using System.Data.Common;
using Model;
using System.Reflection;

namespace DAL
{
    public static partial class DALHelper
    {

        /// <summary>
        /// Method that executes the underlying DataReader associated with the command and invokes 
        /// a delegate argument that can read this wrapped DataReader.
        /// </summary>
        /// <remarks>
        /// This method ensures that the wrapper is properly disposed even if the delegate doesn't
        /// encapsulate the reading in a using statement.
        /// </remarks>
        /// <param name="command">Command that contains all the information to execute query.</param>
        /// <param name="reader">Delegate that encapsulates the process of reading the DataReader.</param>
        internal static void BorrowDataReader(this Database db, DbCommand command, BorrowReader reader)
        {
            using (DataReaderWrapper dataReader = db.ExecuteReader(command) as DataReaderWrapper)
            {
                // The delegate receives the unwrapped provider reader rather than the wrapper.
                DbDataReader innerDataReader = dataReader.InnerReader as DbDataReader;
                reader(innerDataReader);
            }
        }

        internal static void BorrowDataReader(DbCommand command, BorrowReader reader)
        {
            // There is no using block here, so this method does not dispose the reader, and the
            // delegate or caller must close it.
            DbDataReader innerDataReader = command.ExecuteReader();
            reader(innerDataReader);
        }

        internal static void BorrowDataReader(this Database db, DbCommand command, BorrowReader reader, int nextResultCount)
        {
            using (DataReaderWrapper dataReader = db.ExecuteReader(command) as DataReaderWrapper)
            {
                DbDataReader innerDataReader = dataReader.InnerReader as DbDataReader;
                // Each NextResult call moves one result set forward, so a count of 2 starts the
                // delegate on the third set and 0 leaves it on the first.
                for (int i = 0; i < nextResultCount; i++)
                {
                    innerDataReader.NextResult();
                }
                reader(innerDataReader);
            }
        }










    }
}
namespace DAL.Utility
{
    internal class StringDecoder
    {
        public StringDecoder() { }
        public string Decode(string tcText, int tnCapitalize)
        {
            string functionReturnValue = null;
            string sInput = null;
            string vUpperChr = null;
            int lngPosition = 0;
            int lngLength = 0;
            int lngX = 0;
            string strWord = null;
            int vCharCode = 0;
            string vChar = null;
            sInput = "aàbcçdeèéêfghiìíîjklmnoòóôpqrstuùúvwxyz";
            vUpperChr = "AÀBCÇDEÈÉÊFGHIÌÍÎJKLMNOÔÒÓPQRSTUÙÛVWXYZ";
            // InStr is 1-based and case-sensitive here, so only a lowercase first character found
            // in sInput gives a nonzero key. An empty tcText makes Substring throw.
            lngPosition = Microsoft.VisualBasic.Strings.InStr(sInput, (tcText.Substring(0, 1)), Microsoft.VisualBasic.CompareMethod.Binary);
            sInput = sInput + sInput;
            if (lngPosition > 0)
            {
                // Doubling the alphabet lets the window start at the key's position. For key 'b'
                // (position 3) the window starts at index 2, so 'A' maps to 'b' and 'À' maps to
                // 'c'.
                sInput = sInput.Substring((lngPosition - 1), 59);
            }
            functionReturnValue = "";
            lngLength = Microsoft.VisualBasic.Strings.Len(tcText) - 1;
            // The loop starts at index 1, so the key character is left out of the result.
            for (lngX = 1; lngX <= lngLength; lngX++)
            {
                strWord = Microsoft.VisualBasic.Strings.UCase(tcText.Substring(lngX, 1));
                vCharCode = Microsoft.VisualBasic.Strings.InStr(vUpperChr, strWord, Microsoft.VisualBasic.CompareMethod.Binary);
                if (vCharCode != 0)
                {
                    vChar = (sInput.Substring((vCharCode - 1), 1));
                }
                else
                {
                    // Characters outside vUpperChr, such as digits or spaces, pass through
                    // uppercased.
                    vChar = strWord;
                }
                functionReturnValue = functionReturnValue + (vChar);
            }
            // ProperCase capitalizes the first letter of each word and lowercases the rest.
            functionReturnValue = Microsoft.VisualBasic.Strings.StrConv(functionReturnValue, Microsoft.VisualBasic.VbStrConv.ProperCase, 0);
            return functionReturnValue;
        }
    }
}
