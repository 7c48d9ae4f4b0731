/*
 * Returns the sign-in outcome strings "Success" and "Failed" through read-only getters.
 */
using System;

namespace elvotor.Enum;

public static class SignInResult
{
    public static string Success {
        get { return "Success"; }
    }

    public static string Failed {
        get { return "Failed"; }
    }
}
