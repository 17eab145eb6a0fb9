namespace SnakeLadders
{
    /// <summary>
    /// Sizes and limits of the board, the die and the game.
    /// </summary>
    public static class Constants
    {
        // The die's faces run from MIN to MAX; one Experience entry per face.
        public const int MIN_TILE_TYPE_NUMBER = 1;
        public const int MAX_TILE_TYPE_NUMBER = 6;
        // Red, white and blue, in the order of BoardUc.SetLabelsFromIndex.
        public const int MAX_NUMBER_OF_PLAYERS_PER_GAME = 3;
        // Board positions 0 to 99; the last one wins.
        public const int LEN_OF_LIST = 100;
        public const int TILE_HEIGHT = 60;
        public const int TILE_WIDTH = 60;

        /// <summary>
        /// Codes for BoardUc.SetBlackBoxVisibility, which takes them where a board position goes,
        /// so each differs from every position, -1 included.
        /// </summary>
        public static class BlackBoxVisibilyCode
        {
            public const int ALL_HIDDEN = -100;
            public const int SHOW_THE_BOXES = -101;
            public const int ALL_VISIBLE = -102;
        }
    }
}
