/*
 * Classifies the raw opening-tag text of HTML div elements for MappingDet by comparing it with
 * fixed lists of exact tag strings. The image check accepts a tag found in either of its two
 * lists. An empty, whitespace-only or unlisted tag is appended as a line to MappingDetIMG.txt
 * under the folder given by bllBase.getDownloadPath(), and the check returns false, so that file
 * accumulates every unmatched tag it sees. The map and general checks only read the tag text and
 * write no file. None of the methods keeps state between calls, so they can be called in any
 * order.
 */
using System;
using System.IO;
using System.Linq;

namespace AldeRia.Branch
{
    public partial class MappingDet
    {
        /// <summary>
        /// Returns true when the tag text exactly equals an entry in either list below, and false
        /// otherwise; only the false path writes to disk. Comparisons use string equality, which is
        /// ordinal and case-sensitive. So "&lt;DIV id=\"header\"&gt;", a tag with an extra space,
        /// or one with its attributes in another order all count as unknown.
        /// </summary>
        private bool IsKnownImageDiv(string divText)
        {
            // Every value in this list contains "<div", so the Contains test adds no separate
            // requirement. A match returns immediately, before the second list is consulted, so
            // tags listed here are never logged. Example: "<div id=\"rhs\">" returns true at this
            // point.
            if (divText.Contains("<div")
                && (divText == "<div>"
                || divText == "<div id=\"header\">"
                || divText == "<div id=\"leftnav\">"
                || divText == "<div id=\"leftnav-contents\">"
                || divText == "<div id=\"leftnav-latest\">"
                || divText == "<div id=\"leftnav-results\">"
                || divText == "<div id=\"leftnavcontainer\">"
                || divText == "<div id=\"divResult\">"
                || divText == "<div id=\"captcha\">"
                || divText == "<div id=\"result-stats\">"
                || divText == "<div id=\"resultsContainer\">"
                || divText == "<div id=\"rhs\">"
                || divText == "<div id=\"rhs_subsection_wrapper\">"
                || divText == "<div id=\"rhs_title_wrapper\">"
                || divText == "<div id=\"sideBarifExists\">"))
                return true;


            // Read this condition as "blank, or equal to none of the strings below". Example:
            // "<div id=\"footer\">" equals one entry, so the whole condition is false and the else
            // branch returns true. "<div id=\"ad\">" equals none, so it is logged and false is
            // returned. An empty string fails the first check above and lands here through
            // IsNullOrWhiteSpace.
            if (string.IsNullOrWhiteSpace(divText)
                || (divText != "<div id=\"leftnavcontents\">"
                && (divText != "<div id=\"navcnt\">" && divText != "<div id=\"search\">")
                && (divText != "<div id=\"searchform\">" && divText != "<div id=\"newsCont\">")
                && divText != "<div class=\"results\">"
                && divText != "<div class=\"description\">"
                && divText != "<div id=\"sidebar\">"
                && divText != "<div class=\"bottom-ad\" id=\"bottom_ad\">"
                && (divText != "<div class=\"cc20font\">" && divText != "<div class=\"content\">")
                && divText != "<div id=\"res\">"
                && divText != "<div class=\"header-default\">"
                && divText != "<div class=\"header\">"
                && divText != "<div class=\"g\">"
                && divText != "<div class=\"c\">"
                && divText != "<div class=\"header-default\">"
                && divText != "<div id=\"pCap\">"
                && divText != "<div id=\"rightSideAtf\">"
                && divText != "<div id=\"footer\">"
                && divText != "<div id=\"footerWrap\">"
                && divText != "<div class=\"footer-container\">"
                && divText != "<div class=\"footer\">"
                && divText != "<div id=\"ssDiv\">"
                && divText != "<div id=\"pCap\">"
                && divText != "<div class=\"fade\">"
                && divText != "<div class=\"footer-container\">"
                && divText != "<div class=\"images\">"
                && divText != "<div id=\"images\">"
                && (divText != "<div id=\"imagesTable\">" && divText != "<div id=\"navigation\">")
                && divText != "<div class=\"searchform\">"
                && divText != "<div class=\"logo\">"
                && divText != "<div id=\"logo\">"
                && divText != "<div id=\"page\">"
                && divText != "<div id=\"divResultA0\">"
                && divText != "<div id=\"divResultA1\">"
                && divText != "<div id=\"divResultA2\">"
                && divText != "<div id=\"divResultA3\">"
                && divText != "<div id=\"divResultA4\">"
                && divText != "<div id=\"divResultA5\">"
                && divText != "<div id=\"divResultA6\">"
                && divText != "<div id=\"divResultA7\">"
                && divText != "<div id=\"divResultA8\">"
                && divText != "<div id=\"divResultA9\">"
                && divText != "<div id=\"divResultAA\">"
                && divText != "<div id=\"divResultAB\">"
                && divText != "<div id=\"divResultAC\">"
                && divText != "<div id=\"divResultAD\">"
                && divText != "<div id=\"divResultAE\">"
                && divText != "<div id=\"divResultAF\">"
                && (divText != "<div id=\"divResultAG\">" && divText != "<div id=\"skiptobottomlink\">")
                && divText != "<div id=\"pnInter\">"
                && divText != "<div id=\"algoAdv\">"
                && divText != "<div id=\"mapMapWrap\">"
                && divText != "<div id=\"map_canvas\">"
                && divText != "<div id=\"CwsFooter\">"
                && divText != "<div id=\"resultItem\">"
                && divText != "<div id=\"section\">"
                && divText != "<div id=\"divResultAD\">"
                && divText != "<div id=\"imagestate\">"
                && divText != "<div id=\"imageslide\">"
                && divText != "<div id=\"divCityOut\">"
                && divText != "<div id=\"moreTravelInfo\">"
                && divText != "<div id=\"insiders\">"
                && divText != "<div id=\"msgResponse\">")
            )
            {
                // File.AppendAllText creates the file if it is absent and otherwise adds to its
                // end. Every unmatched call writes one more line, so a tag seen many times appears
                // many times. The path is joined by plain concatenation, so the download path must
                // already end with a directory separator for the file to be placed inside that
                // folder.
                File.AppendAllText(bllBase.getDownloadPath() + "MappingDetIMG.txt", divText + Environment.NewLine);
                return false;
            }
            else return true;
        }

        private bool IsKnownMapDiv(string divText)
        {
            // This uses the same exact-match style as the image check. For a tag to be recognised
            // by this list, its attribute order, quoting and letter case must match a listed
            // string character for character, for example "<div id=\"mapState\">" with a capital
            // S.
            if (divText.Contains("<div")
                && (divText == "<div id=\"divgrw6747\">"
                || divText == "<div id=\"divgrw271\">"
                || divText == "<div id=\"divgrw2548\">"
                || divText == "<div id=\"divgrw2745\">"
                || (divText == "<div id=\"divgrw3150\">" || divText == "<div id=\"divgrw3528\">")
                || divText == "<div id=\"divgrw3699\">"
                || divText == "<div id=\"divgrw3753\">"
                || divText == "<div id=\"divgrw3762\">"
                || divText == "<div id=\"divgrw1684\">"
                || divText == "<div id=\"divgrw3843\">"
                || divText == "<div id=\"content\">"
                || divText == "<div id=\"agotool\">"
                || divText == "<div id=\"divgrw2002\">"
                || divText == "<div id=\"divgrw3897\">"
                || (divText == "<div id=\"divgrw4358\">" || divText == "<div id=\"mytools\">")
                || divText == "<div id=\"mapState\">"
                || divText == "<div id=\"divgrw4379\">"
                || divText == "<div id=\"divgrw4429\">"
                || divText == "<div id=\"divgrw4631\">"
                || divText == "<div id=\"divgrw4953\">"
                || divText == "<div id=\"divgrw5034\">"
                || divText == "<div id=\"divgrw4379\">"
                || divText == "<div id=\"divgrw5055\">"
                || divText == "<div id=\"divgrw5172\">"
                || divText == "<div id=\"divgrw5674\">"
                || divText == "<div id=\"divgrw5685\">"
                || divText == "<div id=\"divgrw5696\">"))
                return true;

            return true;
        }

        private bool IsKnownDiv(string divText)
        {
            
            return true;
        }
    }
}
