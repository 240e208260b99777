public static class LevelManager {

    // The page now shown: 1 for Page1.
    static int levelIndex = 1;

    public static int GetLevelIndex () {
        return levelIndex;
    }

    public static void IncrementLevelIndex () {
        levelIndex++;
    }
}
