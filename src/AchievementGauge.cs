using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The active entry in the selector that tells user how close they are to their next goal.
/// Tells what the goal is and how much progress they've made.
/// </summary>
public class AchievementGauge : MonoBehaviour
{
    [SerializeField]
    private Image   gauge;            // Gauge filler image.
    [SerializeField]
    private Text    descriptionText;  // The description of the goal.
    [SerializeField]
    private Text    ratioText;        // Current part of total.

    /// <summary>
    /// Update gauge UI's status.
    /// </summary>
    /// <param name="description">The description of the goal.</param>
    /// <param name="ratio">Achievement ratio (0 ~ 1).</param>
    /// <param name="ratioText">Current part of total.</param>
    public void UpdateStatus(string description, float ratio, string ratioText)
    {
        // Sets the description, the progress text and the filled portion together.
        descriptionText.text = description;
        this.ratioText.text = ratioText;
        // Image clamps fillAmount to 0..1, so an out-of-range ratio shows as empty or full. For
        // example, 0.25 with "1/4" fills a quarter.
        gauge.fillAmount = ratio;
    }
}
