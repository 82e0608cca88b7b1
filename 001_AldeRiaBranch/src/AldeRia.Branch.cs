/*
 * Decides whether a call may go ahead, from a firm code, a database name and a branch list, and
 * logs every call to a text file first. A hook on the database name can approve at once. Otherwise
 * the code takes four steps. It extends a few firm codes with the trimmed company name. The
 * resulting code then picks one of three rules: a branch-list check method on this instance, an
 * exact allow-list of database names, or an allow-list that must match before a branch-list check
 * runs. Codes that match no case are refused. All string matching is ordinal and case-sensitive,
 * so IFNZ and IfNZ get separate rules.
 */
using System;
using System.IO;


namespace AldeRia.Branch
{
    public partial class MappingDet
    {
        /// <summary>
        /// Returns true to allow and false to refuse. BranchList is only logged and passed on to
        /// the branch-list check methods. DBname feeds the hook and the inline allow-lists.
        /// CompanyName is logged and may be appended to the firm code. A null Firmnumber or DBname
        /// matches no case label, so it leads to false unless the hook approves first.
        /// </summary>
        public bool SecurityCheck(String BranchList,string Firmnumber, string DBname,string CompanyName,string lcDate)
        {
            // The log line is written before any decision, so both refused and approved calls are
            // recorded, with the firm code as passed in rather than its extended form. The path is
            // the download folder joined to the file name by a backslash. AppendAllText creates
            // the file when it is absent, and an I/O failure surfaces as an exception before any
            // result is returned. String concatenation turns a null value into empty text here.
            File.AppendAllText(bllBase.getDownloadPath() + @"\MastLogccl.txt", Firmnumber + " " + CompanyName + " " + BranchList + Environment.NewLine);
            // When the hook accepts the database name, every firm-code rule below is bypassed and
            // the call is approved.
            if (MyCondition(DBname))
                return true;
            // Only these four codes are rewritten, by appending the trimmed company name, so one
            // label below can key on both values at once. Example: Firmnumber "CTU" with
            // CompanyName " 1 " becomes "CTU1" and reaches the CTU1 case. "RL" with a blank or
            // whitespace-only name stays "RL". For these four codes a null CompanyName makes Trim
            // throw.
            switch (Firmnumber)
            {
                case "RL":
                case "COM":
                case "BSB":
                case "CTU":
                    // Reassigning the parameter means only the second switch sees the combined
                    // value; the log line above has already recorded the original code.
                    Firmnumber = Firmnumber + CompanyName.Trim();
                    break;

            }


            // Each section ends in a return, since C# allows no fall-through out of a non-empty
            // section, so the first matching label settles the result. Numbered variants such as
            // ET1 to ET3 are extra labels on one section and share its rule exactly. A numbered
            // code that is not listed goes to default and is refused.
            switch (Firmnumber)
            {
                // The four codes ET to ET3 are decided entirely by the branch-list check; the
                // database name plays no part for them.
                case "ET":
                case "ET1":
                case "ET2":
                case "ET3":
                    {
                        return CheckCompanyETAustralia(BranchList);
                    }
                // ETNZ and ETNZ1 use a check method of their own, separate from the ET group
                // despite the shared prefix.
                case "ETNZ":
                case "ETNZ1":
                    {
                        return CheckETNew(BranchList);
                    }

                // The five codes PCNZ to PCNZ4 go to yet another branch-list check, not the ET or
                // ETNZ one.
                case "PCNZ":
                case "PCNZ1":
                case "PCNZ2":
                case "PCNZ3":
                case "PCNZ4":
                    {

                        return CheckETAustralianRes(BranchList);
                    }

                // CBNZ to CBNZ3 are decided by the branch list alone, whatever database is named.
                case "CBNZ":
                case "CBNZ1":
                case "CBNZ2":
                case "CBNZ3":
                    {
                        return CheckCompanyCentreBend(BranchList);
                    }

                // The five HCNZ codes share one branch-list check.
                case "HCNZ":
                case "HCNZ1":
                case "HCNZ2":
                case "HCNZ3":
                case "HCNZ4":
                    {
                        return CheckVelsavexAccount(BranchList);
                    }

                // The twelve codes EoTNZ through EoTNZ11 all share one branch-list check. Their
                // mixed case must be matched exactly.
                case "EoTNZ":
                case "EoTNZ1":
                case "EoTNZ2":
                case "EoTNZ3":
                case "EoTNZ4":
                case "EoTNZ5":
                case "EoTNZ6":
                case "EoTNZ7":
                case "EoTNZ8":
                case "EoTNZ9":
                case "EoTNZ10":
                case "EoTNZ11":
                    {
                        return CheckExpTool(BranchList);
                    }



                // The four A24NZ codes are decided by the branch list only.
                case "A24NZ":
                case "A24NZ1":
                case "A24NZ2":
                case "A24NZ3":
                    {
                        return CheckCompanyA24(BranchList);
                    }

                // PortSAU and its three numbered forms are mixed case; a caller sending PORTSAU
                // would fall to default and be refused.
                case "PortSAU":
                case "PortSAU1":
                case "PortSAU2":
                case "PortSAU3":
                    {
                        return CheckCompanyPort(BranchList);
                    }

                // The eleven ARNZ codes are the first group decided by database name instead of
                // branch list. BranchList is ignored here, and only the twelve names listed below
                // grant access.
                case "ARNZ":
                case "ARNZ1":
                case "ARNZ2":
                case "ARNZ3":
                case "ARNZ4":
                case "ARNZ5":
                case "ARNZ6":
                case "ARNZ7":
                case "ARNZ8":
                case "ARNZ9":
                case "ARNZ10":
                    {
                        {
                            // The inner switch compares DBname to each label by exact ordinal
                            // equality. A name with different case, extra spaces or a null value
                            // matches nothing and drops to the return false after the switch.
                            switch (DBname)
                            {
                                case "NNV1_NZARIAWAPP":
                                case "NNV2_NZARIAWAAPV2":
                                case "NNV1_NZARIAWAPP_TEST":
                                case "NNV1_NZARIAWAP":
                                case "NNV1_NZTOLV2APP":
                                case "NNV1_NZCORTARTEST":
                                case "NNV1_NZSILMAPP":
                                case "NNV_NZFISHCOAPP":
                                case "NNV1_NZCORTARAPP":
                                case "NNV1_NZPROJDRILLTEST":
                                case "NNV1_N_NZ_PAINTINV":
                                case "NNV_NZSONSRINV":

                                    {
                                        return true;
                                    }
                            }
                            // Reached whenever the database name is not one of those listed.
                            // Example: ARNZ4 with any other name returns false here and never
                            // reaches the cases further down.
                            return false;
                        }
                    }

                // The thirteen codes CFFNZ through CFFNZ12 share one branch-list check. The blank
                // line before CFFNZ12 does not split the group, since consecutive labels with no
                // statements between them form one section.
                case "CFFNZ":
                case "CFFNZ1":
                case "CFFNZ2":
                case "CFFNZ3":
                case "CFFNZ4":
                case "CFFNZ5":
                case "CFFNZ6":
                case "CFFNZ7":
                case "CFFNZ8":
                case "CFFNZ9":
                case "CFFNZ10":
                case "CFFNZ11":
                 
                case "CFFNZ12":
                    {
                        return CheckCompanyCFF(BranchList);
                    }
                // Reached by the input CTU1, or by CTU whose trimmed company name is 1. Plain CTU
                // with an empty company name stays CTU, which has no case of its own, and is
                // refused at default.
                case "CTU1":
                    {
                        return CheckCompanyCind(BranchList);
                    }

                // IFNZ, IFNZ1 and IFNZ2 accept four database names. This upper-case group and the
                // IfNZ case below are distinct under ordinal matching, and their lists share no
                // entries.
                case "IFNZ":
                case "IFNZ1":
                case "IFNZ2":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_NZIROQUOI":
                                case "NNV1_NZTE1DB":
                                case "NNV1_NZABTESTAPP":
                                case "NNV1_NZABAPP":

                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }

                // Only the exact spelling IfNZ reaches this list of five names; there are no
                // numbered IfNZ labels, so such codes are refused.
                case "IfNZ":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_NZOSRMDB":
                                case "NNV2_NZOSRMDBTEST":
                                case "NNV2_NZMELVOLORAPP":
                                case "NNV2_NZTESTAPP":
                                case "NNVIND_CINDBKCC":

                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }
                // TeNZ to TeNZ3 accept four database names, and the branch list is not consulted.
                case "TeNZ":
                case "TeNZ1":
                case "TeNZ2":
                case "TeNZ3":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV_NZLGTELAPP":
                                case "NNV1_CYTENZTEST":
                                case "NNV1_NZGFTECHAPP":
                                case "NNV1_NZLIGHTAPP":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }


                // AfNZ and AfNZ1 accept only the two names below.
                case "AfNZ":
                case "AfNZ1":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_NZAZTECTEST":
                                case "NNV1_NZAZTECAPP":

                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }
                // A single code with no numbered variants, sent to a branch-list check.
                case "BGNZ":
                    {
                        return CheckCompanyBrandIT(BranchList);
                    }

                // ARUS to ARUS3 accept two names, a test database and a live one, so either
                // passes.
                case "ARUS":
                case "ARUS1":
                case "ARUS2":
                case "ARUS3":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_TESTCARIBPAS":
                                case "NNV1_CARIBBEANPMS":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }
                // Reached through the rewrite above for input RL, or by the input RL1 directly.
                // Example: Firmnumber RL with CompanyName "1" becomes RL1 and lands here. With
                // CompanyName "2" it becomes RL2, which has no label, and is refused.
                case "RL":
                case "RL1":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_TESTARIWAPAS":
                                case "NNV1_ARIWAYUSAAPP":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }

                // This section holds the switch without the extra brace block most groups use; the
                // outcome is the same: two names allowed, everything else refused.
                case "FJUS":
                case "FJUS1":
                case "FJUS2":
                    {

                        switch (DBname)
                        {
                            case "NNV1_TESTTALBETOAPP":
                            case "NNV1_TALBETOAPP":
                                {
                                    return true;
                                }
                        }
                        return false;
                    }


                // LHUS and LHUS1 accept three database names.
                case "LHUS":
                case "LHUS1":
                    {
                        switch (DBname)
                        {
                            case "NNV1_LIBERTYHOSPTTEST06D":
                            case "NNV1_LIBERTYHOSPTAPP":
                            case "NNV1_LIBERTTESTAPP":
                                {
                                    return true;
                                }
                        }
                        return false;
                    }
                // OBUS and OBUS1 accept two database names.
                case "OBUS":
                case "OBUS1":
                    {
                        switch (DBname)
                        {
                            case "NNV1_OBUSANTTEST":
                            case "NNV1_OBUSNTAPP":
                                {
                                    return true;
                                }
                        }
                        return false;
                    }
                // The six codes SLUS to SLUS5 share a two-name list.
                case "SLUS":
                case "SLUS1":
                case "SLUS2":
                case "SLUS3":
                case "SLUS4":
                case "SLUS5":
                    {
                        switch (DBname)
                        {
                            case "NNV1_SLOCUMMOBILEAPP":
                            case "NNV1_SLOCUMMTEST":

                                {
                                    return true;
                                }
                        }
                        return false;
                    }




                // The code US and US1 to US10, eleven codes in all, go to one branch-list check.
                // Longer codes that begin with US, such as USAU, have cases of their own, since
                // labels compare whole strings.
                case "US":
                case "US1":
                case "US2":
                case "US3":
                case "US4":
                case "US5":
                case "US6":
                case "US7":
                case "US8":
                case "US9":
                case "US10":
                    {
                        return CheckCompanyTortelin(BranchList);
                    }
                // Lower-case ppus is matched as written; PPUS would be refused.
                case "ppus":
                    {
                        return CheckCompany3000(BranchList);
                    }
                // MSUS, MiUS, HAMI and SABU each route one code to a branch-list check method of
                // its own.
                case "MSUS":
                    {

                        return CheckMSUS(BranchList);
                    }

                // LTUS accepts three names, one of which repeats its prefix. The comparison is
                // literal, so only that exact string matches.
                case "LTUS":
                    {
                        switch (DBname)
                        {
                            case "NNV1_LTUSAPP":
                            case "NNV1_LTUSAPP_TEST":
                            case "NNV1_NNV1_LTUSAPP_TEST":
                                {
                                    return true;
                                }
                        }
                        return false;
                    }

                // Differs from MSUS above only in the case of one letter, and calls a different
                // check method.
                case "MiUS":
                    {

                        return CheckMiUS(BranchList);
                    }
                case "HAMI":
                    {

                        return CheckSwanUS(BranchList);
                    }
                case "SABU":
                    {

                        return CheckSabUS(BranchList);
                    }
                // EAUS1 is listed before EAUS. Label order within a section has no effect on
                // matching.
                case "EAUS1":
                case "EAUS":
                    {
                        return CheckPelrelioUS(BranchList);
                    }


                // The ten codes PMGK through PMGK9 share one branch-list check.
                case "PMGK":
                case "PMGK1":
                case "PMGK2":
                case "PMGK3":
                case "PMGK4":
                case "PMGK5":
                case "PMGK6":
                case "PMGK7":
                case "PMGK8":
                case "PMGK9":

                    {
                        return CheckCompanyAltavelSA(BranchList);
                    }
                // apsa and apsa1 are lower case and share a check; the apph pair below follows the
                // same pattern with its own method.
                case "apsa1":

                case "apsa":
                    {
                        return CheckCompanyAviationSouth(BranchList);
                    }


                case "apph1":

                case "apph":
                    {
                        return CheckCompanyAviationPhills(BranchList);
                    }


                // Fifteen codes reach this check: TOSA through TOSA12 and the two TO1SA spellings.
                case "TOSA":
                case "TOSA1":
                case "TOSA2":
                case "TOSA3":
                case "TOSA4":
                case "TOSA5":
                case "TOSA6":
                case "TOSA7":
                case "TOSA8":
                case "TOSA9":
                case "TOSA10":
                case "TOSA11":
                case "TOSA12":
                case "TO1SA":
                case "TO1SA1":
                    {
                        return CheckCompanyTools(BranchList);
                    }

                // MHCA and MHCA1 accept two database names.
                case "MHCA":
                case "MHCA1":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_NMHAWAIIPT":
                                case "NNV1_NT_NMHAWAIIAPP":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }

                // The seven TAUS codes share one branch-list check.
                case "TAUS":
                case "TAUS1":
                case "TAUS2":
                case "TAUS3":
                case "TAUS4":
                case "TAUS5":
                case "TAUS6":
                    {

                        return CheckCompanyTarpon(BranchList);
                    }


                // ARIN combines both rules: the database name must be the single listed one, and
                // then the branch-list check decides. Example: ARIN with the listed name returns
                // whatever the check returns. With any other name it returns false without calling
                // the check.
                case "ARIN":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_ARNZAPPTEST":
                                    {
                                        return CheckCompanyARIN(BranchList);
                                    }
                            }
                            return false;
                        }
                    }


                // The four GAUS codes are decided by the branch list alone.
                case "GAUS":
                case "GAUS1":
                case "GAUS2":
                case "GAUS3":
                    {


                        return CheckCompanyLorbeRen(BranchList);
                    }

                // GN and RK below each map one code straight to a branch-list check.
                case "GN":
                    {


                        return CheckCompanyJalnonia(BranchList);
                    }

                case "RK":
                    {


                        return CheckCompanyDalleVex(BranchList);
                    }



                // The six USAU codes accept one database name only.
                case "USAU":
                case "USAU1":
                case "USAU2":
                case "USAU3":
                case "USAU4":
                case "USAU5":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_USAUDAT":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }





                // AANO to AANO2 accept one database name.
                case "AANO":
                case "AANO1":
                case "AANO2":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_NOAGBBK":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }

                // The eight codes BWNM through BWNM7 accept three database names.
                case "BWNM":
                case "BWNM1":
                case "BWNM2":
                case "BWNM3":
                case "BWNM4":
                case "BWNM5":
                case "BWNM6":
                case "BWNM7":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_NM_BAWISPPAPP":
                                case "NNV1_NMBAWISAPP":
                                case "NNV1_NMBWSTESTAPP":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }

                // BWNM10 has its own one-name list, apart from the BWNM group above. BWNM8 and
                // BWNM9 have no label and fall to default.
                case "BWNM10":
                    {
                        {
                            switch (DBname)
                            {
                                
                                case "NNV1_NM_BOZINSPPTEST":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }

                // TNFR to TNFR2 accept a test database and a live one.
                case "TNFR":
                case "TNFR1":
                case "TNFR2":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_FR_TEPHMSTEST":
                                case "NNV1_FR_TEPHMSAPP":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }
                // The five COGB codes accept two database names.
                case "COGB":
				case "COGB1":
                case "COGB2":
                case "COGB3":
                case "COGB4":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_LANNOROAPP_ORIG":
                                case "NNV1_LANNOROAPP":

                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }


                // BUAU and BUAU1 accept two names that contain ARNZ. Those names are tied to this
                // firm code only; the ARNZ firm-code case above does not list them.
                case "BUAU":
                case "BUAU1":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_ARNZAPP":
                                case "NNV1_ARNZAPP_TEST":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }
                // NFIN and NNIN below each accept a pair of names, with no numbered variants.
                case "NFIN":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_IN_NELAPPLTIHZR":
                                case "NNV2_IN_NELTESTAPPLTIODZR":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }
                case "NNIN":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_ALPHAENERGYAPP":
                                case "NNV1_ALPHAENERGYTEST":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }

                // LT, LT1 and LT2 accept three names, and approve outright when one matches.
                case "LT":
                case "LT1":
                case "LT2":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_LAWATEST":
                                // This mixed-case name also appears under ARZA further down, where
                                // it only opens the way to a branch-list check. Matching is
                                // case-sensitive, so the capitals must be exact.
                                case "NNV1_IFNZQuintDB":
                                case "NNV1_LAWAAPP":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }
                // ZSG and ZSG1 accept two database names.
                case "ZSG":
                case "ZSG1":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV_INTORBEZAAPP":
                                case "NNV_INTORBEZATEST":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }

                // SASA and SASA1 accept two database names.
                case "SASA":
                case "SASA1":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_SASANESROCAPP":
                                case "NNV1_SASANESROCTEST":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }

                // The five MANZ codes accept one database name.
                case "MANZ":
                case "MANZ1":
                case "MANZ2":
                case "MANZ3":
                case "MANZ4":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_NZPRINEDOR":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }


                // RB goes straight to a branch-list check. CBPH further down calls the same check,
                // but only after its database name passes.
                case "RB":
                    {


                        return CheckCompanyRalnelio(BranchList);
                    }

                // NBUS accepts one database name.
                case "NBUS":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_USNEWBERRY":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }
                // MALK accepts seven names, the longest inline list after ARNZ's twelve.
                case "MALK":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_MALK_ABOILDB":
                                case "NNV1_MALY_ABOILDB":
                                case "NNV1_MALBN_ABOILDB":
                                case "NNV1_MALK_ABOILTEST":
                                case "NNV1_MALY_ABOILTEST":
                                case "NNV1_MALBN_ABOILTEST":
                                case "NNV1_MAL_APP":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }
                // ODUS accepts one database name.
                case "ODUS":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_ODUSDAT":
                                    {
                                        return true;
                                    }
                            }
                            return false;
                        }
                    }
                // Lower-case cpus filters on two database names before its branch-list check runs.
                // Any other name returns false without calling the check.
                case "cpus":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_CPUSPP":
                                case "NNV1_CHARLESAPP":
                                    {

                                        return CheckCompanyCharles(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                // SN requires its single database name before the branch-list check is called.
                case "SN":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_CALVOVAN_DB":
                                    {

                                        return CheckCompanyDalroRo(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                // CBPH accepts four database names, then defers to the same check RB uses. It has
                // no link to the CBNZ case, which keys on the firm code alone.
                case "CBPH":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_CBNZAPP":
                                case "NNV1_CBNZAPP_TEST":
                                case "NNV1_CBNZ_SYSTEM":
                                case "NNV1_CB_PHBEBINSAPP":
                                    {

                                        return CheckCompanyRalnelio(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // JWNZ filters on four names and then calls its branch-list check. The names are
                // compared literally, including any repeated prefix.
                case "JWNZ":
                    {
                        {
                            switch (DBname)
                            {

                                case "NNV1_NNV1_IXTADOR_DB":
                                case "NNV1_NNV1_IXTADOR_TEST":
                                case "NNV1_NNV1_CAPWTEST":
                                case "NNV1_MISAVIK":
                                    {

                                        return CheckCompanyBrineTro(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // CPNZ filters on three names before its branch-list check.
                case "CPNZ":
                    {
                        {
                            switch (DBname)
                            {

                                case "NNV2_NZCPPBE":
                                case "NNV2_NZCPPBE_SYSTEM":
                                case "NNV2_NZCPPBE_TEST":
                                    {

                                        return CheckCompanyWelririoPress(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // BSCA filters on two names before its branch-list check.
                case "BSCA":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_BSCAAPP":
                                case "NNV1_BSCACFGDAT":
                                    {

                                        return CheckCompanyBamboo(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // RCNZ requires one database name before its branch-list check.
                case "RCNZ":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_NZROTIFY":

                                    {

                                        return CheckCompanyReef(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                // BWAU requires one database name and then calls the same check that BWCA uses at
                // the end of the switch.
                case "BWAU":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_DRILLTOOLS":
                                    {

                                        return CheckCompanyDrillToolNZ(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // PCCA requires one database name before its branch-list check.
                case "PCCA":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_PCCATEST":
                                    {

                                        return CheckCompanyParis(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                // KCUS requires one database name before its branch-list check.
                case "KCUS":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_USKCTAPP":
                                    {

                                        return CheckCompanyFennenor(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                // ARZA shares its database name with the LT group. Here the name only leads to a
                // branch-list check, while under LT it approves outright.
                case "ARZA":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_IFNZQuintDB":
                                    {

                                        return CheckCompanySelvimexZambia(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // OZNZ accepts four names, live and test forms of two databases, before its
                // branch-list check.
                case "OZNZ":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_OZNZWYNCOAPPV2_NEW":
                                case "NNV2_OZNZRTDSAPPV2_NEW":
                                case "NNV2_OZNZWYNCOTEST":
                                case "NNV2_OZNZRTDSTEST":
                                    {

                                        return CheckCompanyMelvevel(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                // VANZ and VANZ1 filter on two names before their branch-list check.
                case "VANZ":
                case "VANZ1":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_VANZAPPV2":
                                case "NNV2_VANZTEST":
                                    {

                                        return CheckCompanyLanvenia(BranchList);
                                    }
                            }
                            return false;
                        }
                    }


                // FBNZ and FBNZ1 filter on two names before their branch-list check.
                case "FBNZ":
                case "FBNZ1":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_NZFLEX":
                                case "NNV2_NZFLEXTEST":
                                    {

                                        return CheckCompanyAlrinia(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // CIAU requires one database name before its branch-list check.
                case "CIAU":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_CINAULTOCNUMEST_NEW":
                                    {

                                        return CheckCompanyGalvonixLtd(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // The ten codes LDBM through LDBM9 require one database name, then share a
                // branch-list check.
                case "LDBM":
                case "LDBM1":
                case "LDBM2":
                case "LDBM3":
                case "LDBM4":
                case "LDBM5":
                case "LDBM6":
                case "LDBM7":
                case "LDBM8":
                case "LDBM9":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_LDBNSECO_NEW":
                                    {

                                        return CheckCompanyLionWheels(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // MKCA to MKCA2 require one database name before their branch-list check.
                case "MKCA":
                case "MKCA1":
                case "MKCA2":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_MKAPPNEWTOUPDATE_NNBF":
                                    {

                                        return CheckCompanyInteractCG(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // LBIN filters on two names before its branch-list check.
                case "LBIN":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_LIBIN_NEW":
                                case "NNV2_LBINTEST_NEW":
                                    {

                                        return CheckCompanyQualeLiaRock(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // FMAU filters on two names before its branch-list check.
                case "FMAU":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_FMAUSA":
                                case "NNV2_FMAUSA_QA":
                                    {

                                        return CheckCompanyFMAU(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // ForMK is mixed case and must be sent exactly so; it requires one database name.
                case "ForMK":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_CK_FORMEKUK_NEW":
                                    {

                                        return CheckCompanyMilabex(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // DC and ESMK below each require one database name before a branch-list check of
                // their own.
                case "DC":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_DNCK_NEW":
                                    {

                                        return CheckCompanyDNCK(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                case "ESMK":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_ESMKTEST_NEW":
                                    {

                                        return CheckCompanyPridaraMK(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // Lower-case rlbh is not touched by the rewrite at the top, which matches only the
                // exact upper-case RL. It filters on two names before its branch-list check.
                case "rlbh":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_BH_RLBHTEST":
                                case "NNV1_BH_RLBHAPP":
                                    {

                                        return CheckCompanyBodybuilders(BranchList);
                                    }
                            }
                            return false;
                        }
                    }





                // RSZA and SSZA below each require a single database name before their own
                // branch-list checks.
                case "RSZA":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_ZA_RSATMELTEST_NEW":
                                    {

                                        return CheckCompanyRSAustralia(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                case "SSZA":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_ZA_SSOUPAPPLTIKILR_NEW":
                                    {

                                        return CheckCompanySargoValleys(BranchList);
                                    }
                            }
                            return false;
                        }
                    }


                // VMZA and VMZA1 filter on a live name and a test name before their branch-list
                // check.
                case "VMZA":
                case "VMZA1":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_ZA_VMAUGULO_NEW":
                                case "NNV2_ZA_VMAUGULO_TEST_NEW":
                                    {

                                        return CheckCompanyVictoriaMiningZA(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                // BDZA filters on two names before its branch-list check.
                case "BDZA":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_ZA_BOLOWBERAPPLTIECLPR_NEW":
                                case "NNV2_ZA_BOLOWBTESTAPPLTIKLPR_NEW":
                                    {

                                        return CheckCompanyObraliaZA(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                // The seven codes ARCA through ARCA6 filter on two names, then share a branch-list
                // check.
                case "ARCA":
                case "ARCA1":
                case "ARCA2":
                case "ARCA3":
                case "ARCA4":
                case "ARCA5":
                case "ARCA6":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_CA_ARIWAAPPLTIKILR_NEW":
                                case "NNV2_CA_ARIWATESTAPPLTIKILR_NEW":
                                    {

                                        return CheckCompanyARCA(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                // ARKE, ARMW, ATMA and ROZA below each require one database name before their own
                // branch-list checks.
                case "ARKE":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_KE_ALDOJTEST_NEW":
                                    {

                                        return CheckCompanyARKEWelbevia(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                case "ARMW":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_MW_PRIRARO_NEW":
                                    {

                                        return CheckCompanyARMWPriraro(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                case "ATMA":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_MA_ATMENOAPP_NEW":
                                    {

                                        return CheckCompanyATMAMelronia(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                case "ROZA":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_ZA_RONPHIAPPLTIENLINR_NEW":
                                    {

                                        return CheckCompanyRONDorvofen(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // ECZA accepts three names before its branch-list check.
                case "ECZA":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_ZA_ECLIP_NEW":
                                case "NNV2_ZA_ECLIP_QA_NEW":
                                case "NNV2_ZA_ECLIP_QA_NEW_OLD":
                                    {

                                        return CheckCompanyZAEclipse(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // NCUK requires one database name before its branch-list check.
                case "NCUK":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_UK_DRATAZOTEST_NEW":
                                    {

                                        return CheckCompanyDrataZoUK(BranchList);
                                    }
                            }
                            return false;
                        }
                    }

                // The ten codes NCCA through NCCA9 require one database name, then share a
                // branch-list check.
                case "NCCA":
                case "NCCA1":
                case "NCCA2":
                case "NCCA3":
                case "NCCA4":
                case "NCCA5":
                case "NCCA6":
                case "NCCA7":
                case "NCCA8":
                case "NCCA9":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_NCCA_NEW":
                                    {

                                        return CheckCompanyDrataZoCA(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                // GRAU, VSAU, GOIN and MCAU below each require one database name before their own
                // branch-list checks.
                case "GRAU":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_AU_GRESERVES_NEW":
                                    {

                                        return CheckCompanyGoldenReservesAU(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                case "VSAU":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_AU_VITVALLEYWA_NEW":
                                    {

                                        return CheckCompanyVitiValleys(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                case "GOIN":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_IN_DALNELIX_NEW":
                                    {

                                        return CheckCompanySolvozoAuto(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                case "MCAU":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV2_AU_MCRUIT_NEW":
                                    {

                                        return CheckCompanyMarineCraft(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
                // BWCA uses the same database name and the same check as BWAU above, so both codes
                // give the same result for a given branch list.
                case "BWCA":
                    {
                        {
                            switch (DBname)
                            {
                                case "NNV1_DRILLTOOLS":
                                    {
                                        return CheckCompanyDrillToolNZ(BranchList);
                                    }
                            }
                            return false;
                        }
                    }
             


                // Any code without a label is refused, including numbered forms outside a listed
                // range and codes sent in the wrong case.
                default:
                    return false;
            }


        }
    }

}
