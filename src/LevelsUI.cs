/*
 * Lists 100 level buttons, unlocks as many as the saved WinTime count allows, and loads the chosen
 * level's scene. Opening the screen through show re-renders the list, hides GameUI and marks the
 * game as stopped. The home button returns to the main menu.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelsUI : MonoBehaviour {
    private GComponent gComponent;
    private GComponent mainView;
    private GComponent btn_play;
    private GImage img_unLockState;
    private GImage img_lockState;
    private GImage img_lock;
    private GTextField tex_num;
    private GList _list;
    public static LevelsUI _Instance;

    private void Awake() {
        _Instance = this;
        GRoot.inst.SetContentScaleFactor(640, 1136);
        UIPackage.AddPackage("UI/MainView");
        this.gComponent = UIPackage.CreateObject("MainView", "LevelsUI").asCom;
        LayerManager.getInst().getLayer("Sprite").AddChild(this.gComponent);
        this.gComponent.SetSize(GRoot.inst.width, GRoot.inst.height);
        this.gComponent.AddRelation(GRoot.inst, RelationType.Size);
        this.btn_play = this.gComponent.GetChild("btn_returnHome").asCom;
        this.btn_play.onClick.Add(this.btn_returnHomeOnClick);
        this._list = this.gComponent.GetChild("list").asList;
        this._list.itemRenderer = this.RenderListItem;
        this._list.onClickItem.Add(this.__clickItem);
        // Setting numItems calls RenderListItem for each of the 100 items.
        this._list.numItems = 100;
    }


    private void Start() { }

    public void show() {
        // Setting numItems again re-renders every row, so unlocks from a WinTime raised since
        // Awake take effect.
        this._list.itemRenderer = this.RenderListItem;
        this._list.numItems = 100;
        this.gComponent.visible = true;
        GameUI._Instance.hide();
        ADManager.Instance.OpenAd("banner");
        GameManager._gameManager.GameStarted = false;
        GameManager.isGameUI = false;
    }


    public void hide() {
        this.gComponent.visible = false;
    }


    public void dispose() {
        this.gComponent.Dispose();
    }

    private void __clickItem(EventContext context) {
        GComponent item = (GComponent) context.data;
        // A visible lock image marks a locked level, so the click is ignored.
        if (item.asCom.GetChild("img_lock").asImage.visible) {
        }
        else {
            int level;
            // Level N loads the bundle's scene "Level" + N, as the menu does; bundle scenes have no build index.
            level = GameManager.levelNum = int.Parse(item.GetChild("tex_num").asTextField.text);
            SceneManager.LoadScene("Level" + level);
            this.gComponent.visible = false;
            ADManager.Instance.OpenAd("banner");
            GameManager._gameManager.GameStarted = true;
        }
    }

    public void RenderListItem(int index, GObject obj) {
        // Each row is first reset to a hidden number and unlock image; only the row whose index +
        // 1 equals WinTime unlocks rows 0 to WinTime - 1. With WinTime 3, rendering index 2 shows
        // numbers 1, 2 and 3 on the first three rows; with WinTime 0 no row unlocks.
        int level = PlayerPrefs.GetInt("WinTime");
        this.img_unLockState = obj.asCom.GetChild("img_unLockState").asImage;
        this.img_unLockState.visible = false;
        tex_num = obj.asCom.GetChild("tex_num").asTextField;
        tex_num.visible = false;
        if (level == index + 1) {
            for (int i = 0; i < level; i++) {
                this._list.GetChildAt(i).asCom.GetChild("img_lock").asImage.visible = false;
                this._list.GetChildAt(i).asCom.GetChild("img_lockState").asImage.visible = false;
                this._list.GetChildAt(i).asCom.GetChild("img_unLockState").asImage.visible = true;
                this._list.GetChildAt(i).asCom.GetChild("tex_num").visible = true;
                this._list.GetChildAt(i).asCom.GetChild("tex_num").asTextField.text = (i + 1).ToString();
            }
        }
    }

    public void btn_returnHomeOnClick() {
        hide();
        MainUI_FallBall._Instance.show();
    }
}
