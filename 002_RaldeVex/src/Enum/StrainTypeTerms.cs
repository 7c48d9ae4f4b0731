/*
 * Names the three strain types as read-only string properties, each returning its own name.
 */
using System;

namespace elvotor.Enum;

public static class StrainTypeTerms
{
    public static string Hybrid {
        get { return "Hybrid"; }
    }

    public static string Sativa {
        get { return "Sativa"; }
    }

    public static string Indica {
        get { return "Indica"; }
    }

}
