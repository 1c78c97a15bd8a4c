namespace Gravity.ColorRoad
{
    /// <summary>
    /// The look of a level type: sky box material, fog colours and light colours (hex, no '#').
    /// </summary>
    [System.Serializable]
    public class LevelColorData
    {
        public int LevelType;
        public string SkyBoxPath;
        public string FogColor;
        public string Fog_Color;
        public string LightMainColor;
        public string LightGlowColor;
    }
}
