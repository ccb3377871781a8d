/*
 * Two compile-time constant strings used as achievement identifiers.
 */
using UnityEngine;

public static class GPGSIds
{
    public const string achievement_flyeasedata = "ACHIEVEMENT_FLYEASEDATA_ID";

    public const string achievement_login = "ACHIEVEMENT_LOGIN_ID";
}
