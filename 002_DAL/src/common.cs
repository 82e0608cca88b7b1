/*
 * Reverses a character substitution on a string whose first character picks a rotation of a key
 * alphabet, then maps the remaining characters by position and returns them in proper case.
 */
using System;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.VisualBasic;
using System.Data.Common;
using System.Data.SqlClient;



namespace DAL
{
    partial class Common
    {



        public string getcbjodetails(string tcLedgerdescription, int tnDatasessionid)
        {

            string lctext = null;
            string lcencode = null;
            string lcdecode = null;
            int lnat = 0;
            int lni = 0;
            int lnj;
            string lctempchar = null;
            int lnn = 0;
            string lctempchar2 = null;
            // The two alphabets pair by position: a character at index n of the second becomes
            // index n of the rotated first.
            lcencode = "GVM#K5H$D34BU8NCQSJYZL72AXWIOT9RE6F01P_(:*<,-}=!^+.>{/|\\~@)";
            lcdecode = "_$#(:*<,-}=!^+.>{/|\\D~@)HS9F87G03QAZ1B2C4EIJ5KLM6NOPXRTUVWY";
            // An empty input throws here; an unknown first character leaves lnat at -1, so the
            // unrotated doubled alphabet is used.
            lnat = lcencode.IndexOf(tcLedgerdescription.Substring(0, 1), StringComparison.Ordinal);
            // Doubling lets a 59-character window start at any offset and wrap; offset 3 maps
            // lookup index 0 to original index 3.
            lcencode = lcencode + lcencode;
            if (lnat >= 0)
            {
                lcencode = lcencode.Substring(lnat, 59);
            }
            lctext = "";
            lni = tcLedgerdescription.Length - 1;
            // Starting at 1 skips the key character.
            for (lnj = 1; lnj <= lni; lnj++)
            {
                lctempchar = tcLedgerdescription.Substring(lnj, System.Math.Min(1, tcLedgerdescription.Length - (lnj))).ToUpper();
                lnn = lcdecode.IndexOf(lctempchar, StringComparison.Ordinal);
                if (lnn != -1)
                {
                    lctempchar2 = lcencode.Substring(lnn, System.Math.Min(1, lcencode.Length - (lnn)));
                }
                else
                {
                    // Characters missing from the lookup alphabet pass through uppercased.
                    lctempchar2 = lctempchar;
                }
                lctext = lctext + lctempchar2;
            }

         lctext=Microsoft.VisualBasic.Strings.StrConv(lctext, Microsoft.VisualBasic.VbStrConv.ProperCase, 0);

            return (lctext);
        }
    }
    }
