/*
 * Partial-class helpers that turn a value into display text: one zero-pads positive numbers, the
 * other swaps in a fixed string when a flag is set.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using DocumentFormat.OpenXml.Office2010.Drawing;
using DocumentFormat.OpenXml.Presentation;
using System.Net.Mail;
using System.Net.Mime;
using System.Windows.Forms;
using System.Windows;
using Microsoft.VisualBasic;
using System.ServiceModel.Channels;
using Reports;
using DocumentFormat.OpenXml.Vml;

namespace BLL
{
    public partial class bllTransactionBook : BllDisposable
    {
        /// <summary>
        /// Positive values are padded to three characters, so 7 becomes "007"; 1234 stays "1234",
        /// and zero or negatives such as -5 are returned unpadded.
        /// </summary>
        private string ConvertVal3Dig(dynamic lcVal)
        {
            if (Convert.ToInt32(lcVal) > 0)
            {
                return Convert.ToString(lcVal).PadLeft(3, '0');
            }
            else
            {
                return Convert.ToString(lcVal);
            }
        }
        /// <summary>
        /// Only an exact, case-sensitive "O" flag replaces the value with the constant; otherwise
        /// the value's own text is returned.
        /// </summary>
        private string ConvertValNA(dynamic lcVal, string CMTFFG)
        {
            if (CMTFFG == "O")
            {
                return "D46EEE6CB1471B579FFA18B007CF9DB3";
            }
            else
            {
                return Convert.ToString(lcVal);
            }
        }
    }
}
