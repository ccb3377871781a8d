public static class GPGSIds
{
    /// <summary>
    /// Passed to Google Play Games Services, so it must match the registered achievement
    /// identifier.
    /// </summary>
    public const string achievement_flyeasedata = "ACHIEVEMENT_FLYEASEDATA_ID";
}
