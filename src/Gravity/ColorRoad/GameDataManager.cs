namespace Gravity.ColorRoad
{
    /// <summary>
    /// Loads the game's tables (GameDataSet) the first time it is asked for.
    /// </summary>
    public class GameDataManager
    {
        private const string DataSetPath = "HoleBall/GameDataSet";

        private static GameDataManager instance;

        public static GameDataManager GetInstance()
        {
            if (instance == null)
            {
                instance = new GameDataManager();
                GameDataSet.Instance = GameDataSet.Load(DataSetPath);
            }
            return instance;
        }
    }
}
