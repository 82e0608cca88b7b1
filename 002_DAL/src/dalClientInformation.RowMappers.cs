/*
 * Turns a single ADO.NET DataRow into one of two filled model objects, reading every column by a
 * name that StringTable.Get returns for a numeric key and passing each raw cell through a bllBase
 * converter chosen by the target property's type. Both mappers live on the nested RowMappers class
 * of dalClientInformation, hold no fields and read nothing but the row they are given, so calls
 * need no order and one instance can serve any number of rows. Column names are never written
 * literally here, so a changed key changes which column fills a property without any compile-time
 * sign.
 */
using Model;
using System;
using System.Data;

namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {
        private sealed partial class RowMappers
        {
            /// <summary>
            /// Builds a getGroupMasterSC from the row through a single object initializer, so the
            /// caller gets either a fully assigned object or an exception and never a half-filled
            /// result. The DataRow string indexer throws ArgumentException when no column matches,
            /// so the row's table must carry every column named here, even ones the caller ignores.
            /// NoofDirectors is the only member read with bllBase.Int32, and the rest go through
            /// bllBase.String, so null or DBNull handling is whatever those helpers do.
            /// </summary>
            internal getGroupMasterSC MapGroupMaster(DataRow row)
            {
                // Initializer assignments run top to bottom, so the first missing column stops the
                // mapping there. The keys are independent lookups with no arithmetic link between
                // neighbours; adding a property means adding a new key, not deriving one from the
                // previous number. Userdefine starts at 21 and runs to 30, and Referredcode and
                // Referredname each run 1 to 20, so there are twenty code and name pairs matched
                // by their suffix number.
                return new getGroupMasterSC()
                {
                    Familycode = bllBase.String(row[StringTable.Get(2387064)]),
                    Familyname = bllBase.String(row[StringTable.Get(5234809)]),
                    CSubFamilycode = bllBase.String(row[StringTable.Get(5234832)]),
                    CSubFamilyname = bllBase.String(row[StringTable.Get(5234861)]),
                    CDealercode = bllBase.String(row[StringTable.Get(5177412)]),
                    CDealername = bllBase.String(row[StringTable.Get(5177435)]),
                    CTeamleadercode = bllBase.String(row[StringTable.Get(5234890)]),
                    CTeamleadername = bllBase.String(row[StringTable.Get(5234921)]),
                    CIntroducercode = bllBase.String(row[StringTable.Get(5177321)]),
                    CIntroducername = bllBase.String(row[StringTable.Get(5177352)]),
                    CRelationshipcode = bllBase.String(row[StringTable.Get(5234952)]),
                    CRelationshipname = bllBase.String(row[StringTable.Get(5234987)]),
                    CInvestorcode = bllBase.String(row[StringTable.Get(5235022)]),
                    CInvestorname = bllBase.String(row[StringTable.Get(5235049)]),
                    CReferredBy = bllBase.String(row[StringTable.Get(5235076)]),
                    NoofDirectors = bllBase.Int32(row[StringTable.Get(5235099)]),
                    PartnersUid = bllBase.String(row[StringTable.Get(5235126)]),
                    Userdefine21 = bllBase.String(row[StringTable.Get(5235149)]),
                    Userdefine22 = bllBase.String(row[StringTable.Get(5235174)]),
                    Userdefine23 = bllBase.String(row[StringTable.Get(5235199)]),
                    Userdefine24 = bllBase.String(row[StringTable.Get(5235224)]),
                    Userdefine25 = bllBase.String(row[StringTable.Get(5235249)]),
                    Userdefine26 = bllBase.String(row[StringTable.Get(5235274)]),
                    Userdefine27 = bllBase.String(row[StringTable.Get(5235299)]),
                    Userdefine28 = bllBase.String(row[StringTable.Get(5235324)]),
                    Userdefine29 = bllBase.String(row[StringTable.Get(5235349)]),
                    Userdefine30 = bllBase.String(row[StringTable.Get(5235374)]),
                    Referredcode1 = bllBase.String(row[StringTable.Get(5235399)]),
                    Referredcode2 = bllBase.String(row[StringTable.Get(5235428)]),
                    Referredcode3 = bllBase.String(row[StringTable.Get(5235457)]),
                    Referredcode4 = bllBase.String(row[StringTable.Get(5235486)]),
                    Referredcode5 = bllBase.String(row[StringTable.Get(5235515)]),
                    Referredcode6 = bllBase.String(row[StringTable.Get(5235544)]),
                    Referredcode7 = bllBase.String(row[StringTable.Get(5235573)]),
                    Referredcode8 = bllBase.String(row[StringTable.Get(5235602)]),
                    Referredcode9 = bllBase.String(row[StringTable.Get(5235631)]),
                    Referredcode10 = bllBase.String(row[StringTable.Get(5235660)]),
                    Referredcode11 = bllBase.String(row[StringTable.Get(5235691)]),
                    Referredcode12 = bllBase.String(row[StringTable.Get(5235722)]),
                    Referredcode13 = bllBase.String(row[StringTable.Get(5235753)]),
                    Referredcode14 = bllBase.String(row[StringTable.Get(5235784)]),
                    Referredcode15 = bllBase.String(row[StringTable.Get(5235815)]),
                    Referredcode16 = bllBase.String(row[StringTable.Get(5235846)]),
                    Referredcode17 = bllBase.String(row[StringTable.Get(5235877)]),
                    Referredcode18 = bllBase.String(row[StringTable.Get(5235908)]),
                    Referredcode19 = bllBase.String(row[StringTable.Get(5235939)]),
                    Referredcode20 = bllBase.String(row[StringTable.Get(5235970)]),
                    Referredname1 = bllBase.String(row[StringTable.Get(5176652)]),
                    Referredname2 = bllBase.String(row[StringTable.Get(5236001)]),
                    Referredname3 = bllBase.String(row[StringTable.Get(5236030)]),
                    Referredname4 = bllBase.String(row[StringTable.Get(5236059)]),
                    Referredname5 = bllBase.String(row[StringTable.Get(5236088)]),
                    Referredname6 = bllBase.String(row[StringTable.Get(5236117)]),
                    Referredname7 = bllBase.String(row[StringTable.Get(5236146)]),
                    Referredname8 = bllBase.String(row[StringTable.Get(5236175)]),
                    Referredname9 = bllBase.String(row[StringTable.Get(5236204)]),
                    Referredname10 = bllBase.String(row[StringTable.Get(5236233)]),
                    Referredname11 = bllBase.String(row[StringTable.Get(5236264)]),
                    Referredname12 = bllBase.String(row[StringTable.Get(5236295)]),
                    Referredname13 = bllBase.String(row[StringTable.Get(5236326)]),
                    Referredname14 = bllBase.String(row[StringTable.Get(5236357)]),
                    Referredname15 = bllBase.String(row[StringTable.Get(5236388)]),
                    Referredname16 = bllBase.String(row[StringTable.Get(5236419)]),
                    Referredname17 = bllBase.String(row[StringTable.Get(5236450)]),
                    Referredname18 = bllBase.String(row[StringTable.Get(5236481)]),
                    Referredname19 = bllBase.String(row[StringTable.Get(5236512)]),
                    Referredname20 = bllBase.String(row[StringTable.Get(5236543)])
                };
            }

            /// <summary>
            /// Builds a RemissierDetail1SC from the row in a single initializer, with the same
            /// all-or-nothing behaviour as MapGroupMaster: a missing column throws
            /// ArgumentException from the DataRow indexer before any object reaches the caller.
            /// Numeric rate fields go through bllBase.Double, dtvalidupto goes through
            /// bllBase.DateTime, and every other field goes through bllBase.String, so the model's
            /// property types must stay in step with these converter choices.
            /// </summary>
            internal RemissierDetail1SC MapRemissierDetail1(DataRow row)
            {
                // Fields come in four slots numbered 11 to 14, each holding a sub-broker code and
                // name plus four rate and type pairs for jobbing, delivery, futures and options,
                // in that order. Property names are not uniform across slots: slot 11 uses
                // Csubrok11 and Optiontype11, slot 12 uses Csubrok12 and Opttype12, and slots 13
                // and 14 use Subrok13, Subrok14 and Opttype, so copying one slot to make another
                // needs each name checked against the model. After the slots come three
                // base-or-floor strings, the validity date, the client notes and four cvolbrok
                // strings numbered 11 to 14 like the slots. Because bllBase.DateTime is wrapped in
                // new DateTime?(...), dtvalidupto always has HasValue true whatever the cell
                // holds, and any empty-date value comes from the converter itself.
                return new RemissierDetail1SC()
                {
                    Csubrok11 = bllBase.String(row[StringTable.Get(5236574)]),
                    Csubrokname11 = bllBase.String(row[StringTable.Get(5236593)]),
                    Jobbingrate11 = bllBase.Double(row[StringTable.Get(5236620)]),
                    Jobbingtype11 = bllBase.String(row[StringTable.Get(5236647)]),
                    Deliveryrate11 = bllBase.Double(row[StringTable.Get(5236674)]),
                    Deltype11 = bllBase.String(row[StringTable.Get(5236703)]),
                    Futuresrate11 = bllBase.Double(row[StringTable.Get(5236722)]),
                    Futtype11 = bllBase.String(row[StringTable.Get(5236749)]),
                    Optionrate11 = bllBase.Double(row[StringTable.Get(5236768)]),
                    Optiontype11 = bllBase.String(row[StringTable.Get(5236793)]),
                    Csubrok12 = bllBase.String(row[StringTable.Get(5236818)]),
                    Csubrokname12 = bllBase.String(row[StringTable.Get(5236837)]),
                    Jobbingrate12 = bllBase.Double(row[StringTable.Get(5236864)]),
                    Jobbingtype12 = bllBase.String(row[StringTable.Get(5236891)]),
                    Deliveryrate12 = bllBase.Double(row[StringTable.Get(5236918)]),
                    Deltype12 = bllBase.String(row[StringTable.Get(5236947)]),
                    Futuresrate12 = bllBase.Double(row[StringTable.Get(5236966)]),
                    Futtype12 = bllBase.String(row[StringTable.Get(5236993)]),
                    Optionrate12 = bllBase.Double(row[StringTable.Get(5237012)]),
                    Opttype12 = bllBase.String(row[StringTable.Get(5237037)]),
                    Subrok13 = bllBase.String(row[StringTable.Get(5237056)]),
                    Csubrokname13 = bllBase.String(row[StringTable.Get(5237073)]),
                    Jobbingrate13 = bllBase.Double(row[StringTable.Get(5237100)]),
                    Jobbingtype13 = bllBase.String(row[StringTable.Get(5237127)]),
                    Deliveryrate13 = bllBase.Double(row[StringTable.Get(5237154)]),
                    Deltype13 = bllBase.String(row[StringTable.Get(5237183)]),
                    Futuresrate13 = bllBase.Double(row[StringTable.Get(5237202)]),
                    Futtype13 = bllBase.String(row[StringTable.Get(5237229)]),
                    Optionrate13 = bllBase.Double(row[StringTable.Get(5237248)]),
                    Opttype13 = bllBase.String(row[StringTable.Get(5237273)]),
                    Subrok14 = bllBase.String(row[StringTable.Get(5237292)]),
                    Csubrokname14 = bllBase.String(row[StringTable.Get(5237309)]),
                    Jobbingrate14 = bllBase.Double(row[StringTable.Get(5237336)]),
                    Jobbingtype14 = bllBase.String(row[StringTable.Get(5237363)]),
                    Deliveryrate14 = bllBase.Double(row[StringTable.Get(5237390)]),
                    Deltype14 = bllBase.String(row[StringTable.Get(5237419)]),
                    Futuresrate14 = bllBase.Double(row[StringTable.Get(5237438)]),
                    Futtype14 = bllBase.String(row[StringTable.Get(5237465)]),
                    Optionrate14 = bllBase.Double(row[StringTable.Get(5237484)]),
                    Opttype14 = bllBase.String(row[StringTable.Get(5237509)]),
                    Baseorfloor = bllBase.String(row[StringTable.Get(5237528)]),
                    Futbaseorfloor = bllBase.String(row[StringTable.Get(5237551)]),
                    Optbaseorfloor = bllBase.String(row[StringTable.Get(5237580)]),
                    dtvalidupto = new DateTime?(bllBase.DateTime(row[StringTable.Get(5237607)])),
                    cClientnotes = bllBase.String(row[StringTable.Get(5237630)]),
                    cvolbrok11 = bllBase.String(row[StringTable.Get(5237655)]),
                    cvolbrok12 = bllBase.String(row[StringTable.Get(5237676)]),
                    cvolbrok13 = bllBase.String(row[StringTable.Get(5237697)]),
                    cvolbrok14 = bllBase.String(row[StringTable.Get(5237718)])
                };
            }
        }
    }
}
