/*
 * Every licence decision in this part of MappingDet is a constant refusal. Each per-company rule
 * returns false whatever branch list it is given. The relation and family checks return false for
 * any firm, database, company or date, and the licence request method throws instead of returning
 * a reply. None of these methods reads its parameters, keeps state or depends on call order, so
 * calling any of them any number of times gives the same outcome. A caller that needs a pass from
 * any rule here can't get one, and a caller of Dzkuybneg must be ready for an exception.
 */
namespace AldeRia.Branch
{
    // The per-company branch rules that SecurityCheck calls. Each one compares the firm's
    // BranchList with the branches its licence grants. Those branch lists are licence data and
    // are not part of the source, so each rule here refuses, as a licence service that can't be
    // reached does. The licence check stays in force: none of these rules lets a firm through.
    public partial class MappingDet
    {
        /// <summary>
        /// Like every Check method after it, this one is private to MappingDet, so only code inside
        /// the class, in any of its partial parts, can call it. BranchList is never read, so null,
        /// empty, duplicate or malformed lists all give the same false.
        /// </summary>
        private bool CheckCompanyETAustralia(string BranchList) { return false; }
        private bool CheckETNew(string BranchList) { return false; }
        private bool CheckETAustralianRes(string BranchList) { return false; }
        private bool CheckCompanyCentreBend(string BranchList) { return false; }
        private bool CheckVelsavexAccount(string BranchList) { return false; }
        private bool CheckExpTool(string BranchList) { return false; }
        private bool CheckCompanyA24(string BranchList) { return false; }
        private bool CheckCompanyPort(string BranchList) { return false; }
        private bool CheckCompanyCFF(string BranchList) { return false; }
        private bool CheckCompanyCind(string BranchList) { return false; }
        private bool CheckCompanyBrandIT(string BranchList) { return false; }
        private bool CheckCompanyTortelin(string BranchList) { return false; }
        private bool CheckCompany3000(string BranchList) { return false; }
        private bool CheckMSUS(string BranchList) { return false; }
        private bool CheckMiUS(string BranchList) { return false; }
        private bool CheckSwanUS(string BranchList) { return false; }
        private bool CheckSabUS(string BranchList) { return false; }
        private bool CheckPelrelioUS(string BranchList) { return false; }
        private bool CheckCompanyAltavelSA(string BranchList) { return false; }
        private bool CheckCompanyAviationSouth(string BranchList) { return false; }
        private bool CheckCompanyAviationPhills(string BranchList) { return false; }
        private bool CheckCompanyTools(string BranchList) { return false; }
        private bool CheckCompanyTarpon(string BranchList) { return false; }
        private bool CheckCompanyARIN(string BranchList) { return false; }
        private bool CheckCompanyLorbeRen(string BranchList) { return false; }
        private bool CheckCompanyJalnonia(string BranchList) { return false; }
        private bool CheckCompanyDalleVex(string BranchList) { return false; }
        private bool CheckCompanyRalnelio(string BranchList) { return false; }
        private bool CheckCompanyCharles(string BranchList) { return false; }
        private bool CheckCompanyDalroRo(string BranchList) { return false; }
        private bool CheckCompanyBrineTro(string BranchList) { return false; }
        private bool CheckCompanyWelririoPress(string BranchList) { return false; }
        private bool CheckCompanyBamboo(string BranchList) { return false; }
        private bool CheckCompanyReef(string BranchList) { return false; }
        private bool CheckCompanyDrillToolNZ(string BranchList) { return false; }
        private bool CheckCompanyParis(string BranchList) { return false; }
        private bool CheckCompanyFennenor(string BranchList) { return false; }
        private bool CheckCompanySelvimexZambia(string BranchList) { return false; }
        private bool CheckCompanyMelvevel(string BranchList) { return false; }
        private bool CheckCompanyLanvenia(string BranchList) { return false; }
        private bool CheckCompanyAlrinia(string BranchList) { return false; }
        private bool CheckCompanyGalvonixLtd(string BranchList) { return false; }
        private bool CheckCompanyLionWheels(string BranchList) { return false; }
        private bool CheckCompanyInteractCG(string BranchList) { return false; }
        private bool CheckCompanyQualeLiaRock(string BranchList) { return false; }
        private bool CheckCompanyFMAU(string BranchList) { return false; }
        private bool CheckCompanyMilabex(string BranchList) { return false; }
        private bool CheckCompanyDNCK(string BranchList) { return false; }
        private bool CheckCompanyPridaraMK(string BranchList) { return false; }
        private bool CheckCompanyBodybuilders(string BranchList) { return false; }
        private bool CheckCompanyRSAustralia(string BranchList) { return false; }
        private bool CheckCompanySargoValleys(string BranchList) { return false; }
        private bool CheckCompanyVictoriaMiningZA(string BranchList) { return false; }
        private bool CheckCompanyObraliaZA(string BranchList) { return false; }
        private bool CheckCompanyARCA(string BranchList) { return false; }
        private bool CheckCompanyARKEWelbevia(string BranchList) { return false; }
        private bool CheckCompanyARMWPriraro(string BranchList) { return false; }
        private bool CheckCompanyATMAMelronia(string BranchList) { return false; }
        private bool CheckCompanyRONDorvofen(string BranchList) { return false; }
        private bool CheckCompanyZAEclipse(string BranchList) { return false; }
        private bool CheckCompanyDrataZoUK(string BranchList) { return false; }
        private bool CheckCompanyDrataZoCA(string BranchList) { return false; }
        private bool CheckCompanyGoldenReservesAU(string BranchList) { return false; }
        private bool CheckCompanyVitiValleys(string BranchList) { return false; }
        private bool CheckCompanySolvozoAuto(string BranchList) { return false; }
        /// <summary>
        /// A new per-company rule fits this set when it keeps the same shape, a private method that
        /// takes one string and returns bool. As written, no rule's result depends on its input.
        /// </summary>
        private bool CheckCompanyMarineCraft(string BranchList) { return false; }

        // The relation and family mappings that the login checks instead of SecurityCheck when the
        // company uses sub-code maps. Their licence data is not part of the source: both refuse.
        public bool SecurityCheckRelation(string BranchList, string Firmnumber, string DBname, string CompanyName, string lcDate) { return false; }
        /// <summary>
        /// It has the same parameter list and the same outcome as SecurityCheckRelation, so a
        /// caller choosing between the two gets false either way.
        /// </summary>
        public bool SecurityCheckFamily(string BranchList, string Firmnumber, string DBname, string CompanyName, string lcDate) { return false; }

        // Stand-in for the request to the licence server, which can't be had: it always refuses.
        public string Dzkuybneg(string code, int n1, double n2, string request, bool renew)
        {
            // The declared string result is never produced. Every call ends in a System.Exception
            // with this fixed message, whatever code, n1, n2, request or renew hold, so a caller
            // must catch it rather than test a return value.
            throw new System.Exception("Licence server refused the request.");
        }
    }
}
