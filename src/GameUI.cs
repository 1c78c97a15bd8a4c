/*
 * Drives the in-game HUD for two stockpiled powers and for the touch-firing sounds. The cd widget
 * spends super bullets counted under the PlayerPrefs key superBulletNumber. The cooldown widget
 * spends charges counted under coolDownNumb and starts a five-second slow phase, which Update
 * advances each frame through runCoolDownCdfull while GameManager.isCoolDownCDFull is set. A
 * widget with nothing to spend opens an ad on tap and records the widget in GameManager.CDTYPE;
 * cdFull and coolDownCdfull each add one charge. Background touches set shared GameManager flags
 * and time each press to pick a short or long shot sound.
 */
using System.Collections;
using FairyGUI;
using UnityEngine;

public class GameUI : BaseSpriteFallBall {
    private GComponent cd;
    private GImage img_Jia;
    private GImage coolDownMask;
    private GComponent btn_close;
    private GList list;
    private GTextField tex_destroyNum;
    private GTextField tex_diamondNum;
    public GImage mask;
    private GComponent img_jia;
    private GComponent backGround;
    private GTextField Tex_levelNum;
    private GComponent CDBackGround;
    public bool isCdReadey = false;
    private GComponent coolDownCom;
    private GImage _mask0;
    /// <summary>
    /// Seconds left in the slow phase; it is reset to 5 on activation and may fall a little below
    /// zero before the phase ends.
    /// </summary>
    private float _time1;
    private GImage coolDownJia;
    private GImage img_notFullcd;
    private GImage img_fullcd;
    /// <summary>
    /// Set in Awake; other screens reach the HUD through it, e.g. GetGiftUI calls cdFull and
    /// coolDownCdfull.
    /// </summary>
    public static GameUI _Instance;
    private GImage img_CoolDownhongdian;
    private GTextField tex_coolDownNum;
    private GImage img_CDhongdian;
    private GTextField tex_superBulletNum;
    private int maskFulledNum = 81;
    GameObject xiaXueEffect;
    GameObject bingShuangEffect;
    GameObject mainCamera;

    /// <summary>
    /// Used both as the hold length that selects the long shot sound and as the delay, in seconds,
    /// before OpenSound and CloseSound act.
    /// </summary>
    private float touchExcuteTime = 0.2F;
    private float touchStartTime;
    private float touchEndTime;

    private void Awake() {
        _Instance = this;
        InitBaseUI("MainView", "GameUI");
        LayerManager.getInst().getLayer("Sprite").AddChild(mainCom);

        Tex_levelNum = mainCom.GetChild("Tex_levelNum").asTextField;
        tex_destroyNum = mainCom.GetChild("tex_destroyNum").asTextField;
        tex_diamondNum = mainCom.GetChild("tex_diamondNum").asTextField;

        cd = mainCom.GetChild("cd").asCom;
        cd.onTouchBegin.Add(btnCdOnClick);
        img_Jia = cd.GetChild("img_jia").asImage;
        img_Jia.visible = false;
        backGround = mainCom.GetChild("backGround").asCom;
        // Removing before adding leaves one pair of touch handlers on the background, even if the
        // pair was already attached.
        backGroundRemoveEvent();
        backGroundOnEvent();

        CDBackGround = cd.GetChild("CDBackGround").asCom;
        mask = CDBackGround.GetChild("mask").asImage;
        showDiamondNum();
        img_CDhongdian = cd.GetChild("img_CDhongdian").asImage;
        tex_superBulletNum = cd.GetChild("tex_superBulletNum").asTextField;

        coolDownCom = mainCom.GetChild("cooldown").asCom;
        coolDownCom.onTouchBegin.Add(coolDownComOnClick);
        // coolDownMask and _mask0 both fetch the child named mask of the cooldown widget, so
        // hidecoolDownImg and runCoolDownCdfull toggle the same image.
        coolDownMask = coolDownCom.GetChild("mask").asImage;
        hidecoolDownImg();
        _time1 = 5;
        _mask0 = coolDownCom.GetChild("mask").asImage;
        _mask0.visible = false;
        coolDownJia = coolDownCom.GetChild("img_jia").asImage;
        coolDownJia.visible = false;
        img_notFullcd = coolDownCom.GetChild("img_notFullcd").asImage;
        img_fullcd = coolDownCom.GetChild("img_fullcd").asImage;
        img_CoolDownhongdian = coolDownCom.GetChild("img_CoolDownhongdian").asImage;
        tex_coolDownNum = coolDownCom.GetChild("tex_coolDownNum").asTextField;
        // Starts the cooldown widget empty: badge and full image hidden, speed back to 1 and the
        // slow-phase flag cleared.
        coolDownCdNotfull();
        showCoolDownCom();
    }


    public void hidecoolDownImg() {
        coolDownMask.visible = false;
    }

    void Update() {
        // The slow phase runs every frame while this flag stays set; runCoolDownCdfull clears it
        // only when no charges remain.
        if (GameManager.isCoolDownCDFull) {
            runCoolDownCdfull();
        }

        // While a press is held, the end time follows the current frame, so OpenSound sees the
        // full hold length when its delay expires.
        if (GameManager.cdNotfullbtn) {
            touchEndTime = Time.time;
        }

        // Once no obstacles remain to destroy, a CloseSound coroutine is started on every frame
        // the press is held.
        if (GameManager.cdNotfullbtn && GameManager._gameManager.CurrentObstaclestoDestroy <= 0) {
            StartCoroutine(CloseSound());
        }
    }

    private void Start() {
        ADManager.Instance.IsAdReady("dj_mfzs");
        // With no stored super bullets the cd widget starts empty; otherwise it starts full, with
        // mask.y at the same -10 that cdFull uses.
        if (PlayerPrefs.GetInt("superBulletNumber") == 0) {
            hideCd();
            showjiaImg();
        }
        else {
            mask.y = -10;
            GameManager.isCdFull = true;
            img_Jia.visible = false;
            showsuperBulletNum();
        }

        if (PlayerPrefs.GetInt("coolDownNumb") == 0) {
            showjiaImg();
        }
        else {
            showcoolDownNum();
        }
    }

    public void showScore() {
        tex_destroyNum.text = GameManager.score + "";
    }

    public void showDiamondNum() {
        int num = PlayerPrefs.GetInt("diamondNum");
        tex_diamondNum.text = num + "";
    }

    public void watchVDDiamondNum(GTextField winDiamondNum, GComponent btn_watchVideo) {
        btn_watchVideo.visible = false;
        // The label first shows the reward, e.g. 20 × 3 = 60, and showDiamondNum then replaces it
        // with the new stored total.
        tex_diamondNum.text = (GameManager.winTotaldiamondNum * GameManager.diamondWatchVDNum) + "";

        PlayerPrefs.SetInt("diamondNum",
            PlayerPrefs.GetInt("diamondNum") + GameManager.winTotaldiamondNum * GameManager.diamondWatchVDNum);
        showDiamondNum();
    }


    public void backGroundOnEvent() {
        backGround.onTouchBegin.Add(backGroundDown);
        backGround.onTouchEnd.Add(backGroundUp);
    }

    public void backGroundRemoveEvent() {
        backGround.onTouchBegin.Remove(backGroundDown);
        backGround.onTouchEnd.Remove(backGroundUp);
    }


    public void backGroundDown() {
        touchStartTime = Time.time;
        GameManager.cdNotfullbtn = true;
        // The flags are always set; the sound starts only if the player can fire at that moment.
        GameManager.isMouseDown = true;
        if (GameManager.cdNotfullbtn && !FindObjectOfType<PlayerController>().IsMoving &&
            GameManager._gameManager.GameStarted && GameManager._gameManager.CanFire) {
            StartCoroutine(OpenSound());
        }
    }

    public void backGroundUp() {
        GameManager.cdNotfullbtn = false;
        GameManager.isMouseDown = false;
        touchEndTime = Time.time;
        StartCoroutine(CloseSound());
    }

    public IEnumerator OpenSound() {
        // After the 0.2 s delay, a press still held (end time kept current by Update) gives
        // shotLong; a release after 0.1 s leaves a difference of 0.1 and gives shotShort.
        yield return new WaitForSeconds(touchExcuteTime);

        Debug.Log("touchEndTime" + (touchEndTime - touchStartTime));

        if (touchEndTime - touchStartTime >= touchExcuteTime) {
            if (SoundManager._soundManager) {
                SoundManager._soundManager.play("shotLong");
            }
        }
        else {
            if (SoundManager._soundManager) {
                SoundManager._soundManager.play("shotShort");
            }
        }
    }

    IEnumerator CloseSound() {
        // Only the long sound is stopped, after the same delay, so a shotShort already playing is
        // left alone.
        yield return new WaitForSeconds(touchExcuteTime);
        if (SoundManager._soundManager) {
            SoundManager._soundManager.stop("shotLong");
        }
    }


    public void showjiaImg() {
        // Reads GameManager.isCdReadey, not this class's field of the same name; each plus image
        // appears only for a power with zero stored charges.
        if (GameManager.isCdReadey) {
            if (PlayerPrefs.GetInt("superBulletNumber") == 0) {
                img_Jia.visible = true;
            }

            if (PlayerPrefs.GetInt("coolDownNumb") == 0) {
                coolDownJia.visible = true;
            }
        }
    }

    /// <summary>
    /// Adds one stored super bullet and marks the widget usable; the mask y of -10 matches the full
    /// state set in Start.
    /// </summary>
    public void cdFull() {
        mask.y = -10;
        GameManager.isCdFull = true;
        img_Jia.visible = false;
        if (SoundManager._soundManager) {
            SoundManager._soundManager.play("FullCd");
        }

        PlayerPrefs.SetInt("superBulletNumber", PlayerPrefs.GetInt("superBulletNumber") + 1);

        showsuperBulletNum();
    }

    /// <summary>
    /// The badge and count are shown whatever the count is, unlike showcoolDownNum, which hides
    /// them at zero.
    /// </summary>
    public void showsuperBulletNum() {
        int superBulletNum = PlayerPrefs.GetInt("superBulletNumber");
        img_CDhongdian.visible = true;
        tex_superBulletNum.visible = true;
        tex_superBulletNum.text = superBulletNum.ToString();
    }

    public void showcoolDownNum() {
        int coolDownNum = PlayerPrefs.GetInt("coolDownNumb");
        // The full image stays visible even at zero charges; only the badge and count depend on
        // the stored number.
        img_fullcd.visible = true;
        if (coolDownNum == 0) {
            img_CoolDownhongdian.visible = false;
            tex_coolDownNum.visible = false;
        }
        else {
            img_CoolDownhongdian.visible = true;
            tex_coolDownNum.visible = true;
            tex_coolDownNum.text = coolDownNum.ToString();
        }
    }


    public void dispose() {
        mainCom.Dispose();
    }

    /// <summary>
    /// fillAmount works out to _time1 / 5, so with 2.5 s left the mask is half filled;
    /// coolDownSpeed is 0.2 while the phase runs and returns to 1 when it ends.
    /// </summary>
    public void runCoolDownCdfull() {
        if (coolDownJia.visible) {
            coolDownJia.visible = false;
        }

        img_fullcd.visible = true;
        _mask0.visible = true;
        _time1 -= Time.deltaTime;
        // The phase ends once _time1 drops below -0.1, which gives the mask a few frames at empty;
        // the effects are destroyed half a second later.
        if (_time1 < -0.1f) {
            if (xiaXueEffect != null) {
                Destroy(xiaXueEffect, 0.5f);
            }

            if (bingShuangEffect != null) {
                Destroy(bingShuangEffect, 0.5f);
            }


            // With charges left the flag stays set, so Update keeps calling this method, and
            // because _time1 stays below the limit each frame repeats this ending branch until a
            // new activation resets the timer.
            if (PlayerPrefs.GetInt("coolDownNumb") == 0) {
                coolDownCdNotfull();
                showjiaImg();


                GameManager.isCoolDownCDFull = false;
            }
            else if (PlayerPrefs.GetInt("coolDownNumb") != 0) {
                GameManager.isCoolDownCDFull = true;
            }


            GameManager.coolDownSpeed = 1;
            _mask0.visible = false;
        }
        else {
            _mask0.fillAmount = 1 - (5 - _time1) / 5;
            GameManager.coolDownSpeed = 0.2f;
        }
    }

    /// <summary>
    /// Adds one stored charge and hides the progress mask, which lets coolDownComOnClick accept a
    /// tap again.
    /// </summary>
    public void coolDownCdfull() {
        if (coolDownJia.visible) {
            coolDownJia.visible = false;
        }

        _mask0.visible = false;
        img_fullcd.visible = true;
        PlayerPrefs.SetInt("coolDownNumb", PlayerPrefs.GetInt("coolDownNumb") + 1);
        showcoolDownNum();
    }

    public void coolDownCdNotfull() {
        img_CoolDownhongdian.visible = false;
        tex_coolDownNum.visible = false;
        GameManager.coolDownSpeed = 1;
        img_fullcd.visible = false;
        GameManager.isCoolDownCDFull = false;
    }

    /// <summary>
    /// Fires only with a stored bullet, a started game, a still player and CanFire; a tap that
    /// fails only the game-state checks does nothing.
    /// </summary>
    public void btnCdOnClick() {
        if (GameManager.isCdFull && GameManager._gameManager.GameStarted && !PlayerController._instance.IsMoving &&
            GameManager._gameManager.CanFire) {
            GameManager.updateFlag = true;
            if (SoundManager._soundManager) {
                SoundManager._soundManager.play("BulletFire");
            }

            PlayerController._instance.CreateBullet();

            // The branch follows the count label's text, not PlayerPrefs, so it relies on
            // showsuperBulletNum having refreshed the label; spending the last bullet empties the
            // widget and moves the mask to y 78.
            if (tex_superBulletNum.text == "1") {
                PlayerPrefs.SetInt("superBulletNumber", PlayerPrefs.GetInt("superBulletNumber") - 1);
                if (GameManager.isCdReadey) {
                    img_Jia.visible = true;
                }

                hideCd();
                mask.y = 78;
            }
            else if (tex_superBulletNum.text != "1") {
                PlayerPrefs.SetInt("superBulletNumber", PlayerPrefs.GetInt("superBulletNumber") - 1);
                GameManager.isCdFull = true;
                showsuperBulletNum();
            }

            // Firing a super bullet also sets the shared coolDownSpeed to 0.2.
            GameManager.coolDownSpeed = 0.2f;
        }
        else {
            // With no stored bullet, the tap opens the dj_mfzs ad and sets CDTYPE 0 to mark this
            // widget as the source.
            if (GameManager.isCdFull == false) {
                ADManager.Instance.OpenAd("dj_mfzs");
                ADManager.Instance.TJCustomEvent("onVideoPlay", "qqdl_AD_dj");
                GameManager.CDTYPE = 0;
            }
        }
    }

    public void coolDownComOnClick() {
        // A visible mask means a slow phase is running, so another tap is ignored until that phase
        // ends.
        if (img_fullcd.visible && !_mask0.visible && PlayerPrefs.GetInt("coolDownNumb") >= 0) {
            if (SoundManager._soundManager) {
                SoundManager._soundManager.play("BingDongJianSu");
            }

            this.xiaXueEffect = GameObject.Instantiate(FindObjectOfType<PrefabManagerFall>().xiaXueEffect);
            this.bingShuangEffect = GameObject.Instantiate(FindObjectOfType<PrefabManagerFall>().bingShuangEffect);
            // Both effects are parented to the Main Camera, 13 units along its local z axis with
            // no rotation, so they follow the view.
            this.mainCamera = GameObject.Find("Main Camera");
            xiaXueEffect.transform.SetParent(mainCamera.transform);
            xiaXueEffect.transform.localPosition = new Vector3(0, 0, 13);
            xiaXueEffect.transform.localEulerAngles = Vector3.zero;
            bingShuangEffect.transform.SetParent(mainCamera.transform);
            bingShuangEffect.transform.localPosition = new Vector3(0, 0, 13);
            bingShuangEffect.transform.localEulerAngles = Vector3.zero;


            GameManager.isCoolDownCDFull = true;
            // Resetting the timer and setting the flag hands the phase to Update; the charge is
            // spent at once, not when the phase ends.
            _time1 = 5;

            PlayerPrefs.SetInt("coolDownNumb", PlayerPrefs.GetInt("coolDownNumb") - 1);
            showcoolDownNum();
        }
        else {
            // CDTYPE 1 marks the cooldown widget as the source of the ad request.
            if (img_fullcd.visible == false) {
                ADManager.Instance.OpenAd("dj_mfzs");
                ADManager.Instance.TJCustomEvent("onVideoPlay", "qqdl_AD_dj");
                GameManager.CDTYPE = 1;
            }
        }
    }

    public void showCd() {
        GameManager.isCdFull = true;
        GameManager.isSuperBullet = false;
    }

    public void hideCd() {
        GameManager.isCdFull = false;
        img_CDhongdian.visible = false;
        tex_superBulletNum.visible = false;
    }

    public void showCoolDownCom() {
        // The cooldown widget is shown only while GameManager.isCdReadey is set.
        if (GameManager.isCdReadey) {
            coolDownCom.visible = true;
        }
        else {
            coolDownCom.visible = false;
        }
    }

    public void hideCoolDownCom() {
        coolDownCom.visible = false;
    }

    /// <summary>
    /// Each show opens the banner ad, marks GameUI as the active screen, hides the progress mask
    /// and refreshes the cooldown widget's visibility.
    /// </summary>
    public void show() {
        Debug.Log("ganemshowwwwwww");
        base.show();
        ADManager.Instance.OpenAd("banner");
        GameManager.isGameUI = true;
        hidecoolDownImg();
        showCoolDownCom();
    }

    public void hide() {
        Debug.Log("ganemUIhide");
        base.hide();
    }

    /// <summary>
    /// Calls show before filling in the level and score labels.
    /// </summary>
    public void showTexLevel(string level) {
        show();
        Tex_levelNum.text = level;
        showScore();
    }
}
