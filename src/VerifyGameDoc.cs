/*
 * Checks the save version stored in Version.json under the persistent data path before start-up
 * continues. With no file the task finishes at once. A version that compares above 1.0.0 opens a
 * message box instead and leaves the task unfinished, so a caller waiting on IsDone does not move
 * on.
 */
using System.IO;
using Gravity.ColorRoad;
using UnityEngine;

public class VerifyGameDoc : MonoBehaviour, ITask
{
    public string messageBoxName;

    private float progress;
    private bool done;

    public float Progress
    {
        get { return progress; }
    }

    public bool IsDone
    {
        get { return done; }
    }

    public void StartTask()
    {
        var path = string.Format("{0}/{1}", Application.persistentDataPath, "Version.json");
        var version = TryLoadFromJson<Version>(path);
        if (version == null)
        {
            done = true;
            progress = 1.0f;
            return;
        }

        string saveVersion = version.saveVersion;
        // This is a text comparison, not a numeric one: "1.0.1" compares greater and fails, while
        // "0.9" passes.
        if (saveVersion.CompareTo("1.0.0") > 0)
        {
            Debug.LogFormat("Invalid save version {0}, path = {1}", saveVersion, path);
            VerifyGameSaveDocFailed();
            return;
        }

        done = true;
        progress = 1.0f;
    }

    private void VerifyGameSaveDocFailed()
    {
        MessageBoxManager.MessageBoxArgs args = new MessageBoxManager.MessageBoxArgs();
        args.titleText = "版本错误";
        args.messageText = "游戏低版本不能使用高版本存档！";
        args.yesText = "确定";
        args.resultCallback = OnMessageBox;
        MessageBoxManager.Instance.Open(messageBoxName, args);
    }

    /// <summary>
    /// Yes quits the application. Any other result only closes the box, and done stays false.
    /// </summary>
    private void OnMessageBox(MessageBoxResult result)
    {
        if (result == MessageBoxResult.Yes)
        {
            Application.Quit();
        }

        MessageBoxManager.Instance.Close(messageBoxName, true);
    }

    /// <summary>
    /// Returns default(T), which is null for reference types, when the file is missing. Otherwise
    /// it loads the file through SaveHelper using the shared encryption service.
    /// </summary>
    private T TryLoadFromJson<T>(string path)
    {
        if (!File.Exists(path))
        {
            return default(T);
        }

        EncryptionService encryptionService = EncryptionService.Instance;
        return SaveHelper.Load<T>(path, encryptionService);
    }
}
