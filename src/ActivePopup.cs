using UnityEngine;
using DG.Tweening;

/// <summary>
/// This managers the achievement pop-up banner at the top of the screen that presents users with rewards.
/// </summary>
public class ActivePopup : HyperCasual.SingletonMonoBehaviour<ActivePopup>
{
    [SerializeField]
    private Transform           skinAnchor;             // Placement for skin preview
    /// <summary>
    /// Captured in Start before the object is hidden. Both tweens measure from this rest position.
    /// </summary>
    private Vector3             defPos;                 // Starting no-display position

    /// <summary>
    /// Initialize banner.
    /// </summary>
    private void Start()
    {
        defPos = transform.localPosition;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Open an achievement popup.
    /// </summary>
    /// <param name="achievement">Reference to the achievement that was completed.</param>
    public void OpenAchievePopup(HyperCasual.User.AchievementSystem.Achievement achievement)
    {
        if (!enabled)
            return;

        // Ignored while a popup is already showing. An achievement finished within the 4.1 s
        // display is not shown.
        if (gameObject.activeInHierarchy)
            return;

        // Present the reward for accomplishing the requirements.
        var skinData = SkinUI.Instance.GetSkinFromAchievement(achievement);

        // No popup when the achievement has no skin or the skin has no UI preview prefab.
        if (skinData == null || skinData.skinUiInstance == null)
            return;
        gameObject.SetActive(true);

        var model = Instantiate(skinData.skinUiInstance, skinAnchor, false);
        model.transform.localPosition = Vector3.zero;
        // Fixed display tilt. The scale of 80 sizes the model for the banner's UI space.
        model.transform.localRotation = Quaternion.Euler(10f, -150f, 5f);
        model.transform.localScale = Vector3.one * 80f;
        model.gameObject.SetActive(true);

        int showOffset = 200;

        // Starts 200 units above rest and slides down in 0.6 s with overshoot. The second tween
        // waits 3.5 s, then slides back up over 0.6 s, so the popup hides 4.1 s after opening.
        transform.localPosition = transform.localPosition + Vector3.up * showOffset;
        transform.DOLocalMoveY(defPos.y, 0.6f).SetEase(Ease.OutBack);
        transform.DOLocalMoveY(defPos.y + showOffset, 0.6f).SetEase(Ease.InBack).SetDelay(3.5f).OnComplete(
            () =>
            {
                // Hides the banner and destroys the preview, so the next popup starts with an
                // empty anchor.
                gameObject.SetActive(false);
                Destroy(model.gameObject);
            }
        );
    }
}
