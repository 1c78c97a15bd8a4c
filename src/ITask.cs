/// <summary>
/// One startup step that StartupController runs: StartTask begins it, Progress runs from 0 to 1 and
/// IsDone lets the next one start.
/// </summary>
public interface ITask
{
    float Progress { get; }

    bool IsDone { get; }

    void StartTask();
}
