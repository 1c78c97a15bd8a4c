/*
 * Runs the login step of start-up as an ITask. StartTask starts a coroutine that initialises the
 * network and requests inventory, player and state data one frame apart, then either connects or
 * switches to offline play. Connection, version, login and account replies arrive as events
 * subscribed in Start. Each handler advances CurrentState, and the state also sets Progress. A
 * matching version leads to Login, and an invalid token creates an account keyed by the device ID
 * before logging in again. Failures, timeouts and a declined version prompt end in
 * ChangeToOffline, and both the success and offline paths set done for whoever polls IsDone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Gravity;
using Gravity.ColorRoad;
using Gravity.DataBinding;
using UnityEngine;

public class GameLogin : BindableMonoBehaviour, ITask
{
    /// <summary>
    /// Divisor for Progress. EnterGame is ordinal 5, so the state alone tops out at 5/6 rather than
    /// 1.
    /// </summary>
    private const int StateCount = 6;
    /// <summary>
    /// Seconds handed to TimeService as the reply timeout.
    /// </summary>
    private const float NetworkTimeout = 10f;

    private static readonly Gravity.ILogger logger = new Gravity.UnityLogger(MethodBase.GetCurrentMethod().DeclaringType);

    public int clientVersion = 1;

    public float chooseServerTime = 2.0f;
    public List<string> serverList;

    public GameObject store;
    public SceneLoadingTask loadingTask;
    public string messageBoxName = "MessageBoxYesNoPanel";

    /// <summary>
    /// Handle of the scheduled timeout, or null when none is armed. StopTimeout cancels the timeout
    /// through this handle.
    /// </summary>
    private IEnumerator timeoutTask;
    private int serverIndex;
    private bool enableServerList;

    private State currentState;

    private float progress;
    private bool done;

    private enum State
    {
        ChooseServer,
        ConnectToServer,
        CheckVersion,
        TryLogin,
        CreateAccount,
        EnterGame
    }

    private State CurrentState
    {
        get { return currentState; }
        set
        {
            currentState = value;
            // Progress follows the state ordinal: CheckVersion (2) gives 2/6 ≈ 0.33, and TryLogin
            // (3) gives 3/6 = 0.5.
            progress = (int) currentState/(float) StateCount;
        }
    }

    public int ServerIndex
    {
        get { return serverIndex; }
        set
        {
            this.SetProperty(ref serverIndex, value);

            // Runs on every assignment, so the index is written to PlayerPrefs even when
            // SetProperty sees no change.
            PlayerPrefs.SetInt("DravoRo.ServerIndex", serverIndex);
        }
    }

    public List<string> ServerList
    {
        get { return this.serverList; }
        set { this.SetProperty(ref this.serverList, value); }
    }

    public bool EnableServerList
    {
        get { return this.enableServerList; }
        set { this.SetProperty(ref this.enableServerList, value); }
    }

    public float Progress
    {
        get { return progress; }
    }

    public bool IsDone
    {
        get { return done; }
    }

    private void Start()
    {
        // Subscribes the reply handlers that drive the state machine. OnDestroy unsubscribes each
        // of them.
        ClientNetworkService.Instance.ReplyLoginEvent += Instance_ReplyLoginEvent;
        ClientNetworkService.Instance.ReplyCreateAccountEvent += Instance_ReplyCreateAccountEvent;
        ClientNetworkService.Instance.ReplyGetServerVersionEvent += Instance_ReplyGetServerVersionEvent;

        ConnectionController.Instance.ConnectionTimeout += OnConnectionTimeout;
        ConnectionController.Instance.Connected += OnConnected;
        // Publishes this object to data bindings under the name GameLogin, so ServerList,
        // ServerIndex and EnableServerList can be bound.
        BindingManager.Instance.AddSource(this, "GameLogin");

        EnableServerList = false;
    }

    private void OnDestroy()
    {
        var manager = BindingManager.Instance;
        if (manager != null)
        {
            manager.RemoveSource(this);
        }


        var service = ClientNetworkService.Instance;
        service.ReplyLoginEvent -= Instance_ReplyLoginEvent;
        service.ReplyCreateAccountEvent -= Instance_ReplyCreateAccountEvent;
        service.ReplyGetServerVersionEvent -= Instance_ReplyGetServerVersionEvent;

        if (ConnectionController.Instance != null)
        {
            ConnectionController.Instance.ConnectionTimeout -= OnConnectionTimeout;
            ConnectionController.Instance.Connected -= OnConnected;
        }
    }

    /// <summary>
    /// Common fallback path. It cancels any pending timeout so it cannot fire afterwards, starts
    /// the local server's game, blocks further networking and disconnects, then reports the task
    /// finished.
    /// </summary>
    private void ChangeToOffline()
    {
        StopTimeout();
        CurrentState = State.EnterGame;
        LocalServerService.Instance.BeginGame();

        ConnectionController.Instance.DisableNetwork = true;
        ConnectionController.Instance.Disconnect();

        done = true;
    }

    private void OnNetworkTimeout()
    {
        logger.Info("Network Timeout");

        ChangeToOffline();
    }

    private void OnConnectionTimeout()
    {
        logger.Info("Connection Timeout");

        ChangeToOffline();
    }

    /// <summary>
    /// The timeout armed here is cleared by StopTimeout in the login Success branch or on going
    /// offline. While it runs, a reply taking over NetworkTimeout (10 s) at any later step sends
    /// the game offline.
    /// </summary>
    private void OnConnected()
    {
        CurrentState = State.CheckVersion;

        var service = ClientNetworkService.Instance;
        service.ServerService.GetServerVersion();

        StartTimeout(() => { OnNetworkTimeout(); });
    }

    /// <summary>
    /// On success the device platform is registered: iOS on iPhone, Android for every other
    /// platform. An invalid token starts account creation, whose reply calls Login again, and any
    /// other result goes offline.
    /// </summary>
    private void Instance_ReplyLoginEvent(LoginResult result, LoginReplyMessage message)
    {
        switch (result)
        {
            case LoginResult.Success:
            {
                var platformInfo = new PlatformInfo();
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    platformInfo.devicePlatform = DevicePlatform.iOS;
                }
                else
                {
                    platformInfo.devicePlatform = DevicePlatform.Android;
                }
                ClientNetworkService.Instance.ServerService.SetPlatformInfo(platformInfo);

                CurrentState = State.EnterGame;

                // Success is the only online path that clears the timeout armed in OnConnected.
                StopTimeout();

                done = true;
                break;
            }
            case LoginResult.InvalidLoginToken:
            {
                // The new account is tied to Unity's per-device identifier.
                string deviceID = SystemInfo.deviceUniqueIdentifier;
                Debug.LogFormat("Create new account {0}", deviceID);

                CurrentState = State.CreateAccount;

                var args = new AccountArgs
                {
                    deviceID = deviceID
                };
                ClientNetworkService.Instance.ServerService.CreateAccount(args);
                break;
            }
            default:
            {
                Debug.LogFormat("Login failed {0}", result);

                ChangeToOffline();
                break;
            }
        }
    }

    /// <summary>
    /// Only a successful account creation retries Login; every other result goes offline.
    /// </summary>
    private void Instance_ReplyCreateAccountEvent(AccountResult result)
    {
        if (result != AccountResult.Success)
        {
            Debug.LogFormat("Create account failed {0}", result);

            ChangeToOffline();
            return;
        }

        CurrentState = State.TryLogin;

        ConnectionController.Instance.SessionController.Login();
    }

    /// <summary>
    /// Points the loading task at the MainMenu scene and reports this task as fully complete.
    /// </summary>
    private void Instance_ReplyGetTriggerTutorialStateEvent(uint state)
    {
        loadingTask.sceneName = "MainMenu";

        done = true;
        progress = 1.0f;
    }

    private void Instance_ReplyGetServerVersionEvent(int serverVersion)
    {
        // A mismatch in either direction opens the prompt. Its No button quits and any other
        // answer goes offline, through OnMessageBox.
        if (clientVersion != serverVersion)
        {
            MessageBoxManager.MessageBoxArgs boxArgs = new MessageBoxManager.MessageBoxArgs();
            boxArgs.titleText = "版本更新提示";
            boxArgs.messageText = "请更新游戏到最新版本";
            boxArgs.noText = "退出游戏";
            boxArgs.yesText = "离线模式";
            boxArgs.resultCallback = OnMessageBox;
            MessageBoxManager.Instance.Open(messageBoxName, boxArgs);
        }
        else
        {
            CurrentState = State.TryLogin;
            ConnectionController.Instance.SessionController.Login();
        }
    }

    /// <summary>
    /// No quits the application, and every other result falls back to offline play. The box is
    /// closed in both cases.
    /// </summary>
    void OnMessageBox(MessageBoxResult result)
    {
        if (result == MessageBoxResult.No)
        {
            Application.Quit();
        }
        else
        {
            ChangeToOffline();
        }

        MessageBoxManager.Instance.Close(messageBoxName, true);
    }

    public void StartTask()
    {
        // The store object is optional; Unity's object truth test skips it when unassigned.
        if (store)
            store.SetActive(true);

        StartCoroutine(Login());
    }

    /// <summary>
    /// Yields one frame between steps so the initialisation and the data requests are spread over
    /// several frames.
    /// </summary>
    private IEnumerator Login()
    {
        MasterServer.Config config = MasterServer.Instance.currentConfig;

        CurrentState = State.ConnectToServer;
        string serverAddress = config.gameServer;
        int serverPort = config.gameServerPort;

        // Without a game server in the config, the network core is initialised with no address,
        // and the coroutine later ends in offline mode.
        if (config.enableGameServer)
        {
            NetworkCore.Instance.Init(serverAddress, serverPort);
        }
        else
        {
            NetworkCore.Instance.Init();
        }

        yield return null;
        GameDataManager dataManager = GameDataManager.GetInstance();

        yield return null;
        IServerService server = ClientService.Instance.ServerService;
        server.GetInventoryData();

        yield return null;
        server.GetPlayerData();

        yield return null;
        server.GetStateData();

        yield return null;
        if (config.enableGameServer)
        {
            // A false return from Connect goes offline at once. Otherwise the Connected or
            // ConnectionTimeout event continues the flow.
            if (!ConnectionController.Instance.Connect())
            {
                ChangeToOffline();
            }
        }
        else
        {
            ChangeToOffline();
        }
    }

    /// <summary>
    /// Schedules action to run after NetworkTimeout seconds. If a task is already running, it is
    /// only logged, and its handle is overwritten by the new one.
    /// </summary>
    private void StartTimeout(Action action)
    {
        logger.Info("StartTimeout");
        if (timeoutTask != null)
        {
            logger.Error("Task is already started");
        }
        timeoutTask = TimeService.Instance.CreateScheduledAction(action, TimeSpan.FromSeconds(NetworkTimeout));
        TimeService.Instance.StartTask(timeoutTask);
    }

    /// <summary>
    /// Cancels and forgets the scheduled timeout. When none is armed it does nothing, so every exit
    /// path can call it.
    /// </summary>
    private void StopTimeout()
    {
        logger.Info("StopTimeout");
        if (timeoutTask != null)
        {
            TimeService.Instance.StopTask(timeoutTask);
            timeoutTask = null;
        }
    }
}
