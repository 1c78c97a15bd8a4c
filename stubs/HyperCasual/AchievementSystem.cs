// Stand-in for the HyperCasual template's achievement system (HyperCasual.User.AchievementSystem with
// its nested Achievement): only the type that src/ActivePopup.cs takes and src/GiftUI_IXBEDOR.cs
// declares fields of. Template code, plain: an achievement is a named goal, reached or not.
namespace HyperCasual.User
{
    public class AchievementSystem
    {
        public class Achievement
        {
            public string name;
            public bool achieved;
        }
    }
}
