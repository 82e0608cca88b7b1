/*
 * Chooses a sort order for a turnover report's table according to the report output that was
 * requested. The output name and the sort expression are both looked up in StringTable by number,
 * never written inline, so changing a mapping means changing the key passed to StringTable.Get.
 * Sorting is applied through the table's DefaultView, which leaves the rows of the DataTable in
 * their stored order. Callers see the sorted order only when they read through that view.
 */
using AldeRia;
using System.Data.SqlClient;
using System.Data;
using Model;
using BLL;
using Reports;

namespace BLL
{
    public partial class BLLGetTurnOver : BllDisposable
    {
        /// <summary>
        /// Compares tnReportOutput with ordinal, case-sensitive string equality against one
        /// looked-up name after another, and assigns the paired sort expression on a match. When
        /// nothing matches, DefaultView.Sort keeps whatever it held before, and loDataTable is
        /// never touched, so a null table fails only when some branch matches. ADO.NET throws if an
        /// assigned expression names a column the table lacks.
        /// </summary>
        public void SelectingSorting(DataTable loDataTable, string tnReportOutput)
        {
            // The method is built from several separate if/else-if chains rather than one. Each
            // chain is checked in turn, so a single call can assign Sort more than once, and the
            // last assignment stands. Within one chain, the first match stops that chain.
            if (tnReportOutput == StringTable.Get(719106)) loDataTable.DefaultView.Sort = StringTable.Get(719119);
            else if (tnReportOutput == StringTable.Get(718553)) loDataTable.DefaultView.Sort = StringTable.Get(717234);

            // Second independent pair of outputs. It is tested even when the first pair has
            // already matched, because there is no else linking the two chains.
            if (tnReportOutput == StringTable.Get(719148)) loDataTable.DefaultView.Sort = StringTable.Get(719171);
            else if (tnReportOutput == StringTable.Get(719204)) loDataTable.DefaultView.Sort = StringTable.Get(719235);

            // Third independent pair. The sort key used at its else branch is also the one read by
            // a branch near the end of the long chain below. Renumbering that entry in StringTable
            // would therefore affect two outputs.
            if (tnReportOutput == StringTable.Get(719270)) loDataTable.DefaultView.Sort = StringTable.Get(719291);
            else if (tnReportOutput == StringTable.Get(719322)) loDataTable.DefaultView.Sort = StringTable.Get(719073);

            // Longest chain, and the one that adds new outputs most easily. Several outputs in it
            // map to the same sort key; for example, 718384 and 716464 each appear twice. Editing
            // the string behind such a key changes every output that uses it. When adding a
            // branch, place it before any branch whose looked-up name could be equal, or the
            // earlier one wins.
            if (tnReportOutput == StringTable.Get(719351)) loDataTable.DefaultView.Sort = StringTable.Get(719364);
            else if (tnReportOutput == StringTable.Get(719395)) loDataTable.DefaultView.Sort = StringTable.Get(719416);
            else if (tnReportOutput == StringTable.Get(670477)) loDataTable.DefaultView.Sort = StringTable.Get(670498);
            else if (tnReportOutput == StringTable.Get(670529)) loDataTable.DefaultView.Sort = StringTable.Get(670558);
            else if (tnReportOutput == StringTable.Get(279643)) loDataTable.DefaultView.Sort = StringTable.Get(719449);
            else if (tnReportOutput == StringTable.Get(279664)) loDataTable.DefaultView.Sort = StringTable.Get(716135);
            else if (tnReportOutput == StringTable.Get(719478)) loDataTable.DefaultView.Sort = StringTable.Get(719499);
            else if (tnReportOutput == StringTable.Get(719528)) loDataTable.DefaultView.Sort = StringTable.Get(716216);
            else if (tnReportOutput == StringTable.Get(717035)) loDataTable.DefaultView.Sort = StringTable.Get(719557);
            else if (tnReportOutput == StringTable.Get(717093)) loDataTable.DefaultView.Sort = StringTable.Get(716297);
            else if (tnReportOutput == StringTable.Get(719586)) loDataTable.DefaultView.Sort = StringTable.Get(719603);
            else if (tnReportOutput == StringTable.Get(719632)) loDataTable.DefaultView.Sort = StringTable.Get(716391);
            else if (tnReportOutput == StringTable.Get(719657)) loDataTable.DefaultView.Sort = StringTable.Get(718384);
            else if (tnReportOutput == StringTable.Get(719674)) loDataTable.DefaultView.Sort = StringTable.Get(716464);
            else if (tnReportOutput == StringTable.Get(717498)) loDataTable.DefaultView.Sort = StringTable.Get(719699);
            else if (tnReportOutput == StringTable.Get(717517)) loDataTable.DefaultView.Sort = StringTable.Get(717544);
            else if (tnReportOutput == StringTable.Get(715135)) loDataTable.DefaultView.Sort = StringTable.Get(496188);
            else if (tnReportOutput == StringTable.Get(715152)) loDataTable.DefaultView.Sort = StringTable.Get(716058);
            else if (tnReportOutput == StringTable.Get(719726)) loDataTable.DefaultView.Sort = StringTable.Get(716924);
            else if (tnReportOutput == StringTable.Get(719745)) loDataTable.DefaultView.Sort = StringTable.Get(716996);
            else if (tnReportOutput == StringTable.Get(717635)) loDataTable.DefaultView.Sort = StringTable.Get(717056);
            else if (tnReportOutput == StringTable.Get(717654)) loDataTable.DefaultView.Sort = StringTable.Get(717122);
            else if (tnReportOutput == StringTable.Get(717681)) loDataTable.DefaultView.Sort = StringTable.Get(717700);
            else if (tnReportOutput == StringTable.Get(717733)) loDataTable.DefaultView.Sort = StringTable.Get(717760);
            else if (tnReportOutput == StringTable.Get(717795)) loDataTable.DefaultView.Sort = StringTable.Get(717812);
            else if (tnReportOutput == StringTable.Get(717847)) loDataTable.DefaultView.Sort = StringTable.Get(717872);
            else if (tnReportOutput == StringTable.Get(719772)) loDataTable.DefaultView.Sort = StringTable.Get(717934);
            else if (tnReportOutput == StringTable.Get(719789)) loDataTable.DefaultView.Sort = StringTable.Get(718002);
            else if (tnReportOutput == StringTable.Get(718039)) loDataTable.DefaultView.Sort = StringTable.Get(718056);
            else if (tnReportOutput == StringTable.Get(718091)) loDataTable.DefaultView.Sort = StringTable.Get(718116);
            else if (tnReportOutput == StringTable.Get(718153)) loDataTable.DefaultView.Sort = StringTable.Get(718170);
            else if (tnReportOutput == StringTable.Get(718201)) loDataTable.DefaultView.Sort = StringTable.Get(718226);
            else if (tnReportOutput == StringTable.Get(718259)) loDataTable.DefaultView.Sort = StringTable.Get(718274);
            else if (tnReportOutput == StringTable.Get(718307)) loDataTable.DefaultView.Sort = StringTable.Get(718330);
            else if (tnReportOutput == StringTable.Get(718365)) loDataTable.DefaultView.Sort = StringTable.Get(718384);
            else if (tnReportOutput == StringTable.Get(718409)) loDataTable.DefaultView.Sort = StringTable.Get(716464);
            else if (tnReportOutput == StringTable.Get(718436)) loDataTable.DefaultView.Sort = StringTable.Get(718455);
            else if (tnReportOutput == StringTable.Get(718488)) loDataTable.DefaultView.Sort = StringTable.Get(716562);
            else if (tnReportOutput == StringTable.Get(613300)) loDataTable.DefaultView.Sort = StringTable.Get(719814);
            else if (tnReportOutput == StringTable.Get(719837)) loDataTable.DefaultView.Sort = StringTable.Get(719860);
            else if (tnReportOutput == StringTable.Get(613315)) loDataTable.DefaultView.Sort = StringTable.Get(719885);
            else if (tnReportOutput == StringTable.Get(719908)) loDataTable.DefaultView.Sort = StringTable.Get(719933);
            else if (tnReportOutput == StringTable.Get(719958)) loDataTable.DefaultView.Sort = StringTable.Get(719973);
            else if (tnReportOutput == StringTable.Get(719996)) loDataTable.DefaultView.Sort = StringTable.Get(720019);
            else if (tnReportOutput == StringTable.Get(720044)) loDataTable.DefaultView.Sort = StringTable.Get(720059);
            else if (tnReportOutput == StringTable.Get(720082)) loDataTable.DefaultView.Sort = StringTable.Get(720105);
            else if (tnReportOutput == StringTable.Get(717444)) loDataTable.DefaultView.Sort = StringTable.Get(720130);
            else if (tnReportOutput == StringTable.Get(717467)) loDataTable.DefaultView.Sort = StringTable.Get(720157);

            // Final independent pair, evaluated after every other chain. If its name matches, its
            // assignment overrides anything set above. Its sort keys 719364 and 719416 are the
            // same ones used at the head of the long chain. Two different outputs therefore end up
            // with identical ordering from here.
            if (tnReportOutput == StringTable.Get(718580)) loDataTable.DefaultView.Sort = StringTable.Get(719364);
            else if (tnReportOutput == StringTable.Get(720186)) loDataTable.DefaultView.Sort = StringTable.Get(719416);
        }
    }
}
