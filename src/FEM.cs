using UnityEngine;

public static class FEM
{
    /// <summary>
    /// Const, so referencing code compiles this value in; rebuild callers after changing it.
    /// </summary>
    public const string achievement_login = "ACHIEVEMENT_LOGIN_ID";
}
