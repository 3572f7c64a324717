/*
 * Holds the Google Play Games achievement and leaderboard IDs as compile-time constants. The
 * achievements come in groups by tile count, character count, high score and total score, plus two
 * death achievements. The high-score leaderboard has one ID. TileManager.AchievementCheck reports
 * the four tile-count IDs at progress 100 once the number of bought tiles reaches 5, 10, 15 or 20.
 */
namespace GPGS
{
    public static class leaderclass
    {
        /// <summary>
        /// Tile-count achievements. This class keeps no threshold values; TileManager's comparisons
        /// with 5, 10, 15 and 20 decide when each is reported.
        /// </summary>
        public const string achievement_get_over_15_tiles = "ACHIEVEMENT_ID_PLACEHOLDER_GET_OVER_15_TILES";
        public const string achievement_get_over_10_tiles = "ACHIEVEMENT_ID_PLACEHOLDER_GET_OVER_10_TILES";
        public const string achievement_total_score_over_2000 = "ACHIEVEMENT_ID_PLACEHOLDER_TOTAL_SCORE_OVER_2000";
        public const string achievement_high_score_over_50 = "ACHIEVEMENT_ID_PLACEHOLDER_HIGH_SCORE_OVER_50";
        public const string achievement_get_over_5_characters = "ACHIEVEMENT_ID_PLACEHOLDER_GET_OVER_5_CHARACTERS";
        public const string achievement_high_score_over_400 = "ACHIEVEMENT_ID_PLACEHOLDER_HIGH_SCORE_OVER_400";
        public const string achievement_high_score_over_300 = "ACHIEVEMENT_ID_PLACEHOLDER_HIGH_SCORE_OVER_300";
        public const string achievement_high_score_over_200 = "ACHIEVEMENT_ID_PLACEHOLDER_HIGH_SCORE_OVER_200";
        public const string achievement_high_score_over_100 = "ACHIEVEMENT_ID_PLACEHOLDER_HIGH_SCORE_OVER_100";
        /// <summary>
        /// The only leaderboard ID in this class.
        /// </summary>
        public const string leaderboard_high_score = "LEADERBOARD_ID_PLACEHOLDER_HIGH_SCORE";
        public const string achievement_total_score_over_6000 = "ACHIEVEMENT_ID_PLACEHOLDER_TOTAL_SCORE_OVER_6000";
        public const string achievement_total_score_over_50000 = "ACHIEVEMENT_ID_PLACEHOLDER_TOTAL_SCORE_OVER_50000";
        public const string achievement_death_by_shark = "ACHIEVEMENT_ID_PLACEHOLDER_DEATH_BY_SHARK";
        public const string achievement_get_over_20_tiles = "ACHIEVEMENT_ID_PLACEHOLDER_GET_OVER_20_TILES";
        public const string achievement_total_score_over_99999 = "ACHIEVEMENT_ID_PLACEHOLDER_TOTAL_SCORE_OVER_99999";
        public const string achievement_get_over_20_characters = "ACHIEVEMENT_ID_PLACEHOLDER_GET_OVER_20_CHARACTERS";
        public const string achievement_total_score_over_20000 = "ACHIEVEMENT_ID_PLACEHOLDER_TOTAL_SCORE_OVER_20000";
        public const string achievement_death_by_diving = "ACHIEVEMENT_ID_PLACEHOLDER_DEATH_BY_DIVING";
        public const string achievement_get_over_5_tiles = "ACHIEVEMENT_ID_PLACEHOLDER_GET_OVER_5_TILES";
        public const string achievement_get_over_10_characters = "ACHIEVEMENT_ID_PLACEHOLDER_GET_OVER_10_CHARACTERS";
        public const string achievement_get_over_15_characters = "ACHIEVEMENT_ID_PLACEHOLDER_GET_OVER_15_CHARACTERS";
    }
}
