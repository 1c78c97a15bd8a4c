/*
 * The button a message box tap reports to its args' callback.
 */
namespace Gravity.ColorRoad
{
    public enum MessageBoxResult
    {
        Yes,
        No
    }
}
