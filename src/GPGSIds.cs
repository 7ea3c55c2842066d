/// <summary>
/// Holds leaderboard and achievement identifiers as string constants: one leaderboard and twenty
/// achievements, each value spelled as its field name in upper case plus an _ID suffix. Because
/// they are const, the compiler copies each value into every assembly that reads it, so changing a
/// value means rebuilding those callers.
/// </summary>
public static class GPGSIds
{
	public const string leaderboard_wedding_dance = "LEADERBOARD_WEDDING_DANCE_ID";

	public const string achievement_destinationdiva = "ACHIEVEMENT_DESTINATIONDIVA_ID";

	public const string achievement_thoroughplanner = "ACHIEVEMENT_THOROUGHPLANNER_ID";

	/// <summary>
	/// Tiered achievements such as choreographer I, II and III are separate constants, and their
	/// declaration order does not follow the tiers.
	/// </summary>
	public const string achievement_choreographer_i = "ACHIEVEMENT_CHOREOGRAPHER_I_ID";

	public const string achievement_experiencedplanner_iii = "ACHIEVEMENT_EXPERIENCEDPLANNER_III_ID";

	public const string achievement_completionist_i = "ACHIEVEMENT_COMPLETIONIST_I_ID";

	public const string achievement_weddingguru_i = "ACHIEVEMENT_WEDDINGGURU_I_ID";

	public const string achievement_eagertoplease_ii = "ACHIEVEMENT_EAGERTOPLEASE_II_ID";

	public const string achievement_experiencedplanner_i = "ACHIEVEMENT_EXPERIENCEDPLANNER_I_ID";

	public const string achievement_eagertoplease_iii = "ACHIEVEMENT_EAGERTOPLEASE_III_ID";

	public const string achievement_choreographer_iii = "ACHIEVEMENT_CHOREOGRAPHER_III_ID";

	public const string achievement_weddingguru_iii = "ACHIEVEMENT_WEDDINGGURU_III_ID";

	public const string achievement_cakedecorator = "ACHIEVEMENT_CAKEDECORATOR_ID";

	public const string achievement_completionist_ii = "ACHIEVEMENT_COMPLETIONIST_II_ID";

	public const string achievement_excellentplanner = "ACHIEVEMENT_EXCELLENTPLANNER_ID";

	public const string achievement_eagertoplease_i = "ACHIEVEMENT_EAGERTOPLEASE_I_ID";

	public const string achievement_readyforwork = "ACHIEVEMENT_READYFORWORK_ID";

	public const string achievement_experiencedplanner_ii = "ACHIEVEMENT_EXPERIENCEDPLANNER_II_ID";

	public const string achievement_weddingguru_ii = "ACHIEVEMENT_WEDDINGGURU_II_ID";

	public const string achievement_completionist_iii = "ACHIEVEMENT_COMPLETIONIST_III_ID";

	public const string achievement_choreographer_ii = "ACHIEVEMENT_CHOREOGRAPHER_II_ID";
}
