/*
 * Gathers the three strain type names into an array for listing.
 */
using System;

namespace elvotor.Enum;

public static class StrainTypeTermsList
{

    public static string[] StrainTypeArray = new string[]
    {
StrainTypeTerms.Hybrid,
StrainTypeTerms.Sativa,
StrainTypeTerms.Indica,
     };

}
