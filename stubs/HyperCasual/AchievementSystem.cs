// Stand-in for the HyperCasual template's achievement system (HyperCasual.User.AchievementSystem with
// its nested Achievement): only the type that src/ActivePopup.cs takes and src/GiftUI_IXBEDOR.cs
// declares fields of. Template code, plain: nothing in the project reads an achievement's contents.
namespace HyperCasual.User
{
    public class AchievementSystem
    {
        public class Achievement { }
    }
}
