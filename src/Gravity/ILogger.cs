/*
 * A two-level logging contract that UnityLogger implements over the Unity log.
 */
namespace Gravity
{
    public interface ILogger
    {
        void Info(string message);

        void Error(string message);
    }
}
