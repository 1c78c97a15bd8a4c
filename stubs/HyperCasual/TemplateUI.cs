// Stand-ins for the HyperCasual template's screens that src/ActivePopup.cs and src/AdButtonManager.cs
// call (global SkinUI, ResultUI, TitleUI). Template code that nothing in the project opens: plain state
// that lets those files compile and run. SkinUI maps an achievement to the skin it unlocks; ResultUI
// keeps the result screen's gold (doubled, multiplied by five) and logs its payment; TitleUI has no
// rewarded video ready (the template's ad service is not part of the project) and logs a video opened.
using System.Collections.Generic;
using HyperCasual;
using HyperCasual.User;
using UnityEngine;

public class SkinUI : SingletonMonoBehaviour<SkinUI>
{
    public class Skin
    {
        public AchievementSystem.Achievement achievement;
        /// <summary>The preview model shown in the achievement popup.</summary>
        public GameObject skinUiInstance;
    }

    public List<Skin> skins = new List<Skin>();

    /// <summary>The skin that the achievement unlocks, or null.</summary>
    public Skin GetSkinFromAchievement(AchievementSystem.Achievement achievement)
        => skins.Find(s => s.achievement == achievement);
}

public class ResultUI : SingletonMonoBehaviour<ResultUI>
{
    public int gold;

    public void Doublegoldcoins() { gold *= 2; Debug.Log("ResultUI: gold x2 = " + gold); }
    public void Fivegoldcoins() { gold *= 5; Debug.Log("ResultUI: gold x5 = " + gold); }
    /// <summary>Pays the result's gold.</summary>
    public void SetGold() => Debug.Log("ResultUI: gold paid " + gold);
    public void SetGiftButton(bool value) { }
}

public class TitleUI : SingletonMonoBehaviour<TitleUI>
{
    public bool isAdReady() => false;
    public void OpenVideo() => Debug.Log("TitleUI: open video");
}
