/*
 * Runs the configured worker tasks one after another and publishes an overall weighted Progress
 * through data binding. Awake turns each weight into a share of the total and queues each worker's
 * ITask. Update polls the current task and advances to the next when IsDone becomes true. Once the
 * queue is empty, it hides the loading view and shows the start button, whose StartGame command
 * lets the scene held by loadingTask activate.
 */
using System.Collections.Generic;
using Gravity;
using Gravity.DataBinding;
using UnityEngine;

public class StartupController : BindableMonoBehaviour
{
    [System.Serializable]
    public class TaskConfig
    {
        public GameObject worker;

        /// <summary>
        /// Relative weight. Awake divides it by the sum of all weights to get percentage.
        /// </summary>
        public float weight = 1.0f;

        internal float percentage = 0.0f;
    }

    public bool enableDebug = true;

    public TaskConfig[] configs;

    public SceneLoadingTask loadingTask;

    private ITask currentTask;

    private Queue<ITask> pendingList;
    private Dictionary<ITask, TaskConfig> configDictionary;
    private float progress = 0.0f;
    private float doneProgress = 0.0f;
    private bool done;
    private bool showLoading = true;
    private bool showStartGameButton = false;
    private bool clickedBtn = false;

    public ICommand StartGame { get; set; }
    public float Progress
    {
        get { return this.progress; }
        set { this.SetProperty(ref this.progress, value); }
    }

    public bool ShowLoading
    {
        get { return this.showLoading; }
        set { this.SetProperty(ref this.showLoading, value); }
    }

    public bool ShowStartGameButton
    {
        get { return this.showStartGameButton; }
        set { this.SetProperty(ref this.showStartGameButton, value); }
    }

    private void Awake()
    {
        configDictionary = new Dictionary<ITask, TaskConfig>();
        pendingList = new Queue<ITask>();

        StartGame = new RelayCommand(StartGameFunc);

        // Example: weights 1 and 3 give shares 0.25 and 0.75. A worker without an ITask is
        // skipped, but its weight still counts in the total.
        float totalWeight = 0.0f;
        foreach (var config in configs)
        {
            totalWeight += config.weight;
        }
        foreach (var config in configs)
        {
            config.percentage = config.weight/totalWeight;

            var task = config.worker.GetComponent<ITask>();
            if (task == null)
            {
                Debug.LogErrorFormat("Invalid worker {0}", config.worker.name);
                continue;
            }
            pendingList.Enqueue(task);
            configDictionary.Add(task, config);
        }
    }

    private void Start()
    {
        StartNextTask();

        BindingManager.Instance.AddSource(this, "Startup");
    }

    private void OnDestroy()
    {
        var manager = BindingManager.Instance;
        if (manager != null)
        {
            manager.RemoveSource(this);
        }
    }

    private void Update()
    {
        if (currentTask != null)
        {
            if (currentTask.IsDone)
            {
                StartNextTask();
            }
            else
            {
                // Sums the finished shares and the running task's fraction of its own share. With
                // shares 0.25 and 0.75, the second task at half progress gives 0.25 + 0.375 =
                // 0.625.
                var config = configDictionary[currentTask];
                Progress = doneProgress + currentTask.Progress*config.percentage;
            }
        }

        // Once all tasks finish, swaps the loading view for the start button every frame, unless
        // the button was already used.
        if (done)
        {
            if(!clickedBtn)
            {
                ShowLoading = false;
                ShowStartGameButton = true;
            }
        }

        if (clickedBtn)
        {
            Progress = loadingTask.Progress;
        }
    }

    private void StartNextTask()
    {
        // An empty queue, including an empty config list at Start, marks everything complete.
        // Progress is forced to 1 instead of adding the last task's share.
        if (pendingList.Count == 0)
        {
            if (enableDebug)
                Debug.Log("All done");

            currentTask = null;

            Progress = 1.0f;
            done = true;
            return;
        }

        // Adds the finished task's share before the next one is dequeued. On the first call there
        // is no current task, so nothing is added.
        if (currentTask != null)
        {
            var config = configDictionary[currentTask];
            doneProgress += config.percentage;

            Progress = doneProgress;
        }

        currentTask = pendingList.Dequeue();

        if (enableDebug)
        {
            var config = configDictionary[currentTask];
            Debug.LogFormat("Start next task {0}", config.worker.name);
        }
        currentTask.StartTask();
    }

    /// <summary>
    /// Bound to StartGame; releases the scene activation held by the loading task.
    /// </summary>
    public void StartGameFunc()
    {
        loadingTask.ActiveTheSceneLoadedJustNow();
    }
}
