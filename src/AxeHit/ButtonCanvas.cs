/*
 * Runs the HUD and the outcome of one axe-throwing stage: it counts the axes left, watches for the
 * stage to be cleared or the axes to run out, and shows the win, lose or fail panel.
 * GameController calls Axed for each accepted throw; Axed dims one axe icon, lowers axes and may
 * spawn a floating HongBaoFloat, and hitting that packet through onHitHongbao gives one axe back.
 * Unless uiDisabled is set, Update calls CheckWin and CheckLose each frame until win or lose is
 * set. A win starts PostWin, which waits for any floating packet to be resolved before it saves
 * progress and opens the win panel. Score, best score, gold and mute state are kept in GameData,
 * and ad readiness events from EventManager decide whether the packet rewards are offered.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace AxeHit
{
    public class ButtonCanvas : MonoBehaviour
    {
        /// <summary>
        /// Prefab of one axe icon; Reset clones it under axesParent so there is one icon for each
        /// available axe.
        /// </summary>
        public GameObject axePrefab;
        public GameObject axesParent;
        public Text axeNumText;
        /// <summary>
        /// Axes left to throw. It also picks the icon to dim, because Axed greys child axes-1
        /// before it decrements.
        /// </summary>
        public int axes;
        public Color disabledColor;
        public Text txtCoin;
        public Text txtCash;
        public Text scoreText;
        public Text curScoreText1;
        public Text curScoreText2;
        public Text bestScoreText;
        public Text bestScoreText1;
        public Text bestScoreText2;
        public Text bestScoreText3;
        public bool win;
        public bool lose;
        /// <summary>
        /// One-shot signal from CheckWin; Update clears it in the same frame it starts PostWin, so
        /// the win sequence runs once.
        /// </summary>
        public bool next;
        /// <summary>
        /// Set when axes reaches zero. GameController refuses throws while it is true, and
        /// onHitHongbao and PostRewardAd clear it.
        /// </summary>
        public bool axeOver;
        /// <summary>
        /// Set by PostWin once the win is committed; GameController stops accepting throws from
        /// then on, and nothing in this class clears it.
        /// </summary>
        public bool finished;
        public GameObject losePanel;
        public GameObject failPanel;
        public GameObject winPanel;
        public GameObject passPanel;
        public Slider bossSlider;
        public Text levelNumber;
        public GameObject winParticles;
        public Button muteButton;
        public Sprite mute;
        public Sprite unmute;
        public GameObject maskPanel;

        private string sceneName = "";
        private int stageId = 1;
        private GameController gc;
        private int axeTotal;
        /// <summary>
        /// Player's progress position (Passed + 1), not the scene's stage id; the two differ once
        /// GetStageId starts drawing random ids past the end of the table.
        /// </summary>
        private int currStage;
        /// <summary>
        /// Limits the floating HongBaoFloat to one per scene load; nothing here resets it.
        /// </summary>
        private bool hongbaoCreated;
        private HongBaoFloat hongbao;
        /// <summary>
        /// Updated by the level_continue readiness events requested in Start and checked by
        /// createStageHongbao.
        /// </summary>
        private bool isAdReady_hongbao_stage;   // 是否准备好“关卡通关”广告
        /// <summary>
        /// Updated by the js_new readiness events and checked by OpenBossStageHongbao.
        /// </summary>
        private bool isAdReady_boss_hongbao_stage;   // 是否准备好“boss通关”广告

        void Awake()
        {
            transform.position += Vector3.up * 50;    // move upwards
            Camera.main.cullingMask -= LayerMask.GetMask("UI"); // exclude ui

            gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
            currStage = GameData.GetInt("Passed") + 1;

            sceneName = SceneManager.GetActiveScene().name;
            // int.Parse throws if the active scene's name is not a plain integer, so stage scenes
            // must be named by their numeric id.
            stageId = int.Parse(sceneName);

            levelNumber.text = "关卡 " + currStage;
            // GetAxeCountOfStage yields 0 for an id outside the stage table.
            axeTotal = GameTables.inst.GetAxeCountOfStage(stageId);

            Light[] lis = FindObjectsOfType<Light>();
            foreach(Light li in lis)
            {
                li.shadowResolution = UnityEngine.Rendering.LightShadowResolution.VeryHigh;
            }

            // These listeners live from Awake to OnDestroy, unlike the ad readiness listeners,
            // which are tied to OnEnable and OnDisable.
            EventManager.GetInstance.AddEventListener("ShowExit2", ShowExit);
            EventManager.GetInstance.AddEventListener("CloseExit2", CancelExit);
            EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
            EventManager.GetInstance.AddEventListener(MainEventName.MAIN_UPDATE_GOLD, UpdateGold);

            UpdateGold();
        }

        public void ShowExit(object o)
        {
            GameController.uiDisabled = true;
        }

        public void CancelExit(object o)
        {
            GameController.uiDisabled = false;
        }

        public void BackMenu(object o)
        {
            BackHome();
        }

        public void BackHome()
        {
            var galleries = FindObjectsOfType<BGMusic>();
            foreach (var item in galleries)
            {
                Destroy(item.gameObject);
            }

            TimeManager.Instance.GetSaveTime("ftdzz");
            ADManager.Instance.CloseAd("banner");
            // LoadScene takes effect after the current frame, so the ad call and the RemoveEvent
            // dispatch below still run from this scene.
            SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");

            ADManager.Instance.OpenAd("game_out");

            EventManager.GetInstance.DispatchEvent("RemoveEvent", null);
        }

        private void UpdateGold(object o = null)
        {
            txtCoin.text = "" + MainManager.Instance.MainGold;
            // The cash figure comes from the gold total through MainManager.CashOfGold and is
            // shown with two decimals.
            txtCash.text = string.Format("约{0:F2}元", MainManager.CashOfGold(MainManager.Instance.MainGold));
        }

        void OnDestroy()
        {
            EventManager.GetInstance.RemoveEventListener("ShowExit2", ShowExit);
            EventManager.GetInstance.RemoveEventListener("CloseExit2", CancelExit);
            EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
            EventManager.GetInstance.RemoveEventListener(MainEventName.MAIN_UPDATE_GOLD, UpdateGold);
        }

        void OnEnable()
        {
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_success", ADRearySuccess);
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_fail", ADRearyFail);
            EventManager.GetInstance.AddEventListener("level_continue_ready_success", ADRearySuccess_level_continue);
            EventManager.GetInstance.AddEventListener("level_continue_ready_fail", ADRearyFail_level_continue);
            EventManager.GetInstance.AddEventListener("js_new_ready_success", ADRearySuccess_js_new);
            EventManager.GetInstance.AddEventListener("js_new_ready_fail", ADRearyFail_js_new);

            // Adding 0 leaves a non-negative gold balance as it is, but clamps a negative stored
            // value to 0 and refreshes the GoldText label.
            AddGold (0);
        }

        void OnDisable()
        {
            EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_ready_success", ADRearySuccess);
            EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_ready_fail", ADRearyFail);
            EventManager.GetInstance.RemoveEventListener("level_continue_ready_success", ADRearySuccess_level_continue);
            EventManager.GetInstance.RemoveEventListener("level_continue_ready_fail", ADRearyFail_level_continue);
            EventManager.GetInstance.RemoveEventListener("js_new_ready_success", ADRearySuccess_js_new);
            EventManager.GetInstance.RemoveEventListener("js_new_ready_fail", ADRearyFail_js_new);
        }

        /// <summary>
        /// Answer to the level_fail_mfzs readiness query from PostLose when that ad is not ready:
        /// the fail panel is shown and the level_fail ad is opened, instead of the lose panel.
        /// </summary>
        public void ADRearyFail(object _data = null)
        {
            failPanel.SetActive(true);
            ADManager.Instance.OpenAd("level_fail");
        }

        void ADRearySuccess(object _data)
        {
            losePanel.SetActive(true);
        }

        /// <summary>
        /// Hides the fail panel and reloads this scene through FailRestart, which zeroes the
        /// current score.
        /// </summary>
        public void OnReplayBtnClick()
        {
            failPanel.SetActive(false);
            FailRestart();
        }

        void SetAxeNum()
        {
            axeNumText.text = "x" + axes;
            // Example: 4 axes shows x4 in white; 3 or fewer turn the counter red.
            if (axes > 3)
                axeNumText.color = Color.white;
            else
                axeNumText.color = Color.red;
        }

        void Start()
        {
            losePanel.SetActive(false);
            // Reset builds the axe icons from axeTotal, which Awake has already read from the
            // stage table.
            Reset();
            GameObject boss = GameObject.FindGameObjectWithTag("BossParent");
            // The boss slider is shown only in scenes with a BossParent and is seeded with the
            // boss's health; a boss with zero health gets no slider at all.
            if (boss != null)
            {
                bossSlider.gameObject.SetActive(true);
                bossSlider.value = boss.GetComponent<BossScript>().health;
                bossSlider.maxValue = boss.GetComponent<BossScript>().health;
                if (bossSlider.value == 0)
                    Destroy(bossSlider.gameObject);
            }
            UpdateGold();
            // These queries answer through the readiness listeners registered in OnEnable, which
            // set the flags checked by createStageHongbao and OpenBossStageHongbao.
            ADManager.Instance.IsAdReady("level_continue");
            ADManager.Instance.IsAdReady("js_new");   
        }

        void Update()
        {
            // The mask panel mirrors uiDisabled. While the flag is set the rest of Update is
            // skipped, so the win and lose checks, the score labels and the sound state all
            // freeze.
            if(maskPanel.activeSelf != GameController.uiDisabled)
                maskPanel.SetActive(GameController.uiDisabled);
            if (GameController.uiDisabled) return;
            // Outcome checks stop once win or lose is set, which also keeps CheckLose from
            // starting more PostLose coroutines.
            if (!win && !lose)
            {
                CheckWin();
                CheckLose();
            }
            if (next)
            {
                next = false;
                StartCoroutine(PostWin());
            }
            // Scores are read back from GameData every frame, so AddScore and SaveBestScore need
            // no direct label updates.
            int score = GameData.GetInt("Score");
            int bestScore = GameData.GetInt("BestScore");
            scoreText.text = "分数: " + score;
            curScoreText1.text = "当前分数: " + score;
            curScoreText2.text = "当前分数: " + score;

            bestScoreText.text = "" + bestScore;
            bestScoreText1.text = "" + bestScore;
            bestScoreText2.text = "" + bestScore;
            bestScoreText3.text = "" + bestScore;
            CheckSound();
        }

        void Reset()
        {
            // Stops any pending PostWin or PostLose before the counters are rebuilt.
            StopAllCoroutines();
            CommonResetValues();
            axes = axeTotal;
            // Child 0 is the icon already placed in the scene; it is kept and whitened while every
            // other child is destroyed.
            axesParent.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            if (axesParent.transform.childCount > 1)
            {
                for (int i = 1; i < axesParent.transform.childCount; i++)
                    Destroy(axesParent.transform.GetChild(i).gameObject);
            }

            // Example: axeTotal 5 keeps child 0 and adds 4 clones, giving 5 icons. Destroy is
            // deferred, so removed icons still count as children until the frame ends.
            for (int i = 0; i < axes - 1; i++)   // -1 since already 1 prefab axe in the scene
            {
                Instantiate(axePrefab, axesParent.transform);
            }

            SetAxeNum();
        }

        void CheckWin()
        {
            GameObject[] targets = GameObject.FindGameObjectsWithTag("TargetParent");   // if no targets, then win
            GameObject[] boss = GameObject.FindGameObjectsWithTag("BossParent");
            // The stage counts as cleared only when no object tagged TargetParent or BossParent
            // remains and no loss has been recorded.
            if (targets.Length == 0 && boss.Length == 0 && !lose)
            {
                win = true;
                lose = false;
                next = true;
            }
        }

        void CheckLose()
        {
            // This runs every frame while axes is 0 and no outcome is set, so several PostLose
            // coroutines can be waiting at once; the first to finish sets lose, and the rest then
            // fail their check.
            if (axes == 0)
            {
                StartCoroutine(PostLose());
            }
        }
        
        IEnumerator PostWin()
        {
            // Waits for a floating HongBaoFloat to be resolved. With axes left the player may
            // still hit it, so the loop checks every frame; with none left it gives the packet 0.5
            // s and then goes on without it.
            while (hongbao != null)
            {
                if (axes > 0)
                {
                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
                    if (axes <= 0)
                    {
                        break;
                    }
                }
            }

            // From here GameController ignores clicks, and win stays true, so CheckLose no longer
            // runs.
            finished = true;

            yield return new WaitForSeconds(0.5f);
            Instantiate(winParticles);
            yield return new WaitForSeconds(1.5f);

            // Progress is committed only after the 2 s of effects; storing currStage makes the
            // next scene's currStage one higher.
            GameData.SetInt("Passed", currStage);
            SaveBestScore();
            winPanel.SetActive(true);
            // On boss stages the level_win ad waits until the boss reward dialog closes, or opens
            // at once when no reward is offered.
            if (GameTables.inst.IsBossStage(stageId))
            {
                OpenBossStageHongbao(() =>
                {
                    ADManager.Instance.OpenAd("level_win");
                });
            }
            else
            {
                ADManager.Instance.OpenAd("level_win");
            }
        }

        public void OnNextBtnClick()
        {
            // Example with a 20-row table: next stage number 12 loads scene 12, 21 loads a random
            // non-boss id, and 25 loads a random id divisible by 5.
            int nextStageId = GameTables.inst.GetStageId(currStage + 1);
            Debug.Log("下关：" + nextStageId);
            SceneManager.LoadScene("" + nextStageId);
        }

        IEnumerator PostLose()
        {
            // After 2 s the loss is applied only if the stage was not won in the meantime and
            // axeOver is still set; onHitHongbao clears axeOver and so cancels it.
            yield return new WaitForSeconds(2f);
            if (!win && !lose && axeOver)
            {
                lose = true;
                // The readiness answer picks the panel: ADRearySuccess shows losePanel and
                // ADRearyFail shows failPanel.
                ADManager.Instance.IsAdReady("level_fail_mfzs");
            }
        }

        /// <summary>
        /// Called by GameController for each accepted throw, which it allows only while axeOver is
        /// false. Example: with 5 axes, child 4 is dimmed and axes becomes 4.
        /// </summary>
        public void Axed()
        {
            axesParent.transform.GetChild(axes - 1).GetComponent<Image>().color = disabledColor;
            axes--;
            if (axes <= 0 && !axeOver)
            {
                axeOver = true;
            }
            SetAxeNum();
            // Each throw is a chance to spawn the floating HongBaoFloat, judged on the count left
            // after this throw.
            createStageHongbao();
        }

        /// <summary>
        /// Raises BestScore to Score when Score is higher. Score carries across won stages and is
        /// zeroed only when isFail is true, which the home, restart and level selection paths pass.
        /// </summary>
        void SaveBestScore(bool isFail = false)
        {
            if (GameData.GetInt("Score") > GameData.GetInt("BestScore"))
            {
                GameData.SetInt("BestScore", GameData.GetInt("Score"));
            }
            if(isFail) GameData.SetInt("Score", 0);     // reset score on fail
        }

        public void AddScore(int score)
        {
            GameData.SetInt("Score", GameData.GetInt("Score") + score);
        }

        public void OnHomeBtnClick()
        {
            SaveBestScore(true);
            SceneManager.LoadScene("MainMenu");
            ADManager.Instance.CloseAd("banner");
            IconManager.Instance.OpenIcons();
        }

        /// <summary>
        /// Restart and FailRestart behave the same: score zeroed, lose panel hidden, current scene
        /// reloaded.
        /// </summary>
        public void Restart()
        {
            SaveBestScore(true);
            losePanel.SetActive(false);
            SceneManager.LoadScene(sceneName);
        }

        public void FailRestart()
        {
            SaveBestScore(true);
            losePanel.SetActive(false);
            SceneManager.LoadScene(sceneName);
        }

        public void LevelSelection()
        {
            SaveBestScore(true);
            SceneManager.LoadScene("MainMenu");
        }

        public void ResetAll()
        {
            GameData.SetInt("BestScore", 0);
            GameData.SetInt("Score", 0);
        }

        /// <summary>
        /// Revive path: stopping coroutines cancels a pending PostLose, axes returns to the stage
        /// total and every icon is whitened; the existing icons are reused, not rebuilt.
        /// </summary>
        public void PostRewardAd()
        {
            StopAllCoroutines();
            axes = axeTotal;

            // reset all axe to not disabled
            for (int i = 0; i < axes; i++)
            {
                axesParent.transform.GetChild(i).GetComponent<Image>().color = Color.white;
            }

            SetAxeNum();
            CommonResetValues();
            Debug.Log("Revived");
        }

        void CommonResetValues()
        {
            // next and finished are not touched here, so a committed win is unaffected.
            axeOver = false;
            win = false;
            lose = false;
            losePanel.SetActive(false);
        }

        public void MuteUnmute()
        {
            // Toggles between 0 and 1 and leaves any other stored value unchanged; CheckSound
            // treats every non-zero value as muted and applies the change on the next Update.
            if (GameData.GetInt("Mute") == 0)
            {
                GameData.SetInt("Mute", 1);
            }
            else if (GameData.GetInt("Mute") == 1)
            {
                GameData.SetInt("Mute", 0);
            }
        }

        void CheckSound()
        {
            if (GameData.GetInt("Mute") == 0)
            {
                AudioListener.volume = 1;
                muteButton.GetComponent<Image>().sprite = unmute;
            }
            else
            {
                AudioListener.volume = 0;
                muteButton.GetComponent<Image>().sprite = mute;
            }
        }

        public static int GetGold()
        {
            return GameData.GetInt("Gold");
        }

        public static void AddGold(int num)
        {
            // Example: 30 gold plus -50 stores 0, not -20.
            int gold = GameData.GetInt("Gold") + num;
            if (gold > 0)
            {
                GameData.SetInt("Gold", gold);
            }
            else
            {
                GameData.SetInt("Gold", 0);
            }
            Text goldText = GameObject.FindGameObjectWithTag("GoldText").GetComponent<Text>();
            if(goldText)
                goldText.text = GameData.GetInt("Gold").ToString();
        }

        void OpenBossStageHongbao(System.Action actClosed)
        {
            // Offered only when the lottery flag is set and the js_new ad has reported ready.
            if (RedpacketMain.isLottery && isAdReady_boss_hongbao_stage)
            {
                // n is the next boss reward row to give; GetBossStageHongbaoCoin returns 0 once no
                // row has that id, which ends these rewards.
                int n = GameData.GetInt("BossStageHongbaoGot") + 1;
                Debug.Log("@@@@@@@@@@@@@@@@@@@@ " + n);
                int coin = GameTables.inst.GetBossStageHongbaoCoin(n);
                if (coin > 0)
                {
                    // 弹框
                    new HongbaoCoinStageWin(coin, (isOpened) =>
                    {
                        actClosed?.Invoke();
                    });
                    // The counter advances as soon as the dialog is created, whether or not it is
                    // opened, and actClosed then runs from the dialog callback instead of from the
                    // line below.
                    GameData.SetInt("BossStageHongbaoGot", n);
                    return;
                }
            }
            actClosed?.Invoke();
        }

        void createStageHongbao()
        {
            // Gates in order: the lottery flag and level_continue ad readiness, at least 3 axes
            // left after the throw, no packet yet in this scene, a positive table cash for the
            // next id, and a 30% roll.
            if (!RedpacketMain.isLottery || !isAdReady_hongbao_stage)
            {
                return;
            }

            if (axes < 3) return;
            if (hongbaoCreated)
                return;
            // Example: with StageHongbaoGot at 2, row 3 is looked up; a missing row yields 0 cash
            // and nothing spawns.
            int n = GameData.GetInt("StageHongbaoGot") + 1;
            float cash = GameTables.inst.GetStageHongbaoCash(n);
            if (cash > 0f)
            {
                if (UnityEngine.Random.Range(0f, 1f) < 0.3f)
                {
                    GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("axehit_hongbao"));
                    hongbao = go.GetComponent<HongBaoFloat>();
                    // If the prefab lacks the component, one is added so id and cash can be set.
                    if (hongbao == null)
                        hongbao = go.AddComponent<HongBaoFloat>();
                    hongbao.id = n;
                    hongbao.cash = cash;
                    hongbao.FlyIn();
                    hongbaoCreated = true;
                }
            }
        }

        public void onHitHongbao(HongBaoFloat hb)
        {
            // Hits on any other HongBaoFloat, or after the tracked one has been cleared, are
            // ignored.
            if (hongbao == null || hongbao != hb)
                return;
            // Grants one axe and clears axeOver, so throwing resumes and a waiting PostLose no
            // longer applies.
            axes += 1;
            axeOver = false;
            SetAxeNum();
            hongbao.StopFly();
            if (hongbao.cash > 0f)
            {
                new HongbaoCashStageWin(hongbao.cash, (isOpened) =>
                {
                    if (isOpened)
                    {
                        // Progress is stored only if the dialog reports it was opened; either way
                        // the packet is destroyed and cleared, which lets PostWin move on.
                        GameData.SetInt("StageHongbaoGot", hongbao.id);
                    }
                    Destroy(hongbao.gameObject);
                    hongbao = null;
                });
            }
        }

        // continue ad
        public void ADRearyFail_level_continue(object _data = null)
        {
            isAdReady_hongbao_stage = false;
        }

        void ADRearySuccess_level_continue(object _data)
        {
            isAdReady_hongbao_stage = true;
        }
        // js ad
        public void ADRearyFail_js_new(object _data = null)
        {
            isAdReady_boss_hongbao_stage = false;
        }

        void ADRearySuccess_js_new(object _data)
        {
            isAdReady_boss_hongbao_stage = true;
        }
    }
}
