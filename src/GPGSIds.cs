/// <summary>
/// Public string constants: one named as a leaderboard and seven as achievements.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Because these are const, their values are copied into every assembly that uses them at
    /// compile time, so a changed value only takes effect once those assemblies are rebuilt as
    /// well.
    /// </summary>
    public const string leaderboard_best_hothatch_class_time = "LEADERBOARD_BEST_HOTHATCH_CLASS_TIME_ID";
    public const string achievement_stylich_man = "ACHIEVEMENT_STYLICH_MAN_ID";
    public const string achievement_run_with_musclecars = "ACHIEVEMENT_RUN_WITH_MUSCLECARS_ID";
    public const string achievement_first_car = "ACHIEVEMENT_FIRST_CAR_ID";
    public const string achievement_armageddon = "ACHIEVEMENT_ARMAGEDDON_ID";
    public const string achievement_full_upgrade = "ACHIEVEMENT_FULL_UPGRADE_ID";
    public const string achievement_run_with_sportcars = "ACHIEVEMENT_RUN_WITH_SPORTCARS_ID";
    public const string achievement_first_upgrade = "ACHIEVEMENT_FIRST_UPGRADE_ID";
}
