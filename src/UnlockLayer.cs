/*
 * Popup that shows one skin's details and the action the player can take on it. Each time it is
 * enabled, it hooks up its buttons and copies SkinManger's current skin into m_skinImgParent.
 * ShowLayerInit then fills the name, description and progress text from GameData's skin table and
 * PlayerPrefs counters. The stored unlock state sets the buttons: the equipped skin gets none, an
 * owned skin gets Use, an unowned Diamond skin gets Buy with its price and any other locked skin
 * gets Play. Buy spends gold to open the skin, and Use equips it and loads the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class UnlockLayer : MonoBehaviour
{
    public Transform m_skinImgParent;
    public Button m_closeBtn;
    public Button m_buyBtn;
    public Button m_useBtn;
    public Button m_playBtn;
    public Text m_skinName;
    public Text m_skinText;
    public Text m_skinTask;
    public GameObject m_taskMark;
    public GameObject m_popLayer;
    private GameObject m_skin;
    private int skinID;
    private void OnEnable()
    {
        // Listeners are added here and removed in OnDisable, so reopening the layer does not stack
        // duplicate handlers.
        m_closeBtn.onClick.AddListener(OnCloseBtnClick);
        m_buyBtn.onClick.AddListener(OnBuyBtnClick);
        m_useBtn.onClick.AddListener(OnUseBtnClick);
        m_playBtn.onClick.AddListener(OnPlayBtnClick);
        skinID = SkinManger.Instance.m_curSkinID;
        // Only the first child is destroyed, so the parent is expected to hold at most one earlier
        // preview.
        if (m_skinImgParent.childCount > 0)
        {
            Destroy(m_skinImgParent.GetChild(0).gameObject);
        }
        // The preview is a fresh copy, so the renaming, resizing and button disabling below affect
        // only the copy.
        m_skin = Instantiate(SkinManger.Instance.m_curSkin, m_skinImgParent);
        ShowLayerInit(m_skin);
    }

    private void OnDisable()
    {
        m_closeBtn.onClick.RemoveListener(OnCloseBtnClick);
        m_buyBtn.onClick.RemoveListener(OnBuyBtnClick);
        m_useBtn.onClick.RemoveListener(OnUseBtnClick);
        m_playBtn.onClick.RemoveListener(OnPlayBtnClick);
    }


    private void ShowLayerInit(GameObject skin)
    {
        // Names the preview after the skin, for example skinImg3 for skin 3, and centres it at 120
        // by 120 inside the parent.
        string curImgName = string.Format("skinImg{0}", skinID);
        skin.name = curImgName;
        skin.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        skin.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        skin.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        skin.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        skin.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 120);
        // The preview's first child Button is disabled so that tapping the preview does nothing.
        skin.transform.GetChild(0).GetComponent<Button>().enabled= false;
        XmlReader.SkinData curSkinData = GameData.Instance.m_dataSD[skinID];
        m_skinText.text = curSkinData.Description;
        m_skinName.text = curSkinData.SkinName;

        // Counter-based types show progress as current/required; for example, 3 games played of 10
        // reads "3/10". Reaching the requirement shows the task mark and turns the text green.
        // These are the same PlayerPrefs keys that GameData checks to unlock skins.
        switch (curSkinData.UnlockType)
        {
            case "PassLevel":
                int curGameLevel = PlayerPrefs.GetInt("GameLevel", 1) - 1;
                string str = string.Format("{0}/{1}", curGameLevel, curSkinData.UnlockConditions);
                m_skinTask.text = str;
                if (curGameLevel >= curSkinData.UnlockConditions)
                {
                    m_taskMark.SetActive(true);
                    m_skinTask.color = Color.green;
                }
                break;
            case "GameNumber":
                int curGameCount = PlayerPrefs.GetInt("GameCount", 0);
                string tamp = string.Format("{0}/{1}", curGameCount, curSkinData.UnlockConditions);
                m_skinTask.text = tamp;
                if (curGameCount >= curSkinData.UnlockConditions)
                {
                    m_taskMark.SetActive(true);
                    m_skinTask.color = Color.green;
                }
                break;
            case "MaxStage":
                int curMaxStage = PlayerPrefs.GetInt("MaxStage", 0);
                string str1 = string.Format("{0}/{1}", curMaxStage, curSkinData.UnlockConditions);
                m_skinTask.text = str1;
                if (curMaxStage >= curSkinData.UnlockConditions)
                {
                    m_taskMark.SetActive(true);
                    m_skinTask.color = Color.green;
                }
                break;
            case "UnlimitScore":
                int curEndLessScoreMax = PlayerPrefs.GetInt("HightestScoreEndless", 0);
                string str2 = string.Format("{0}/{1}", curEndLessScoreMax, curSkinData.UnlockConditions);
                m_skinTask.text = str2;
                if (curEndLessScoreMax >= curSkinData.UnlockConditions)
                {
                    m_taskMark.SetActive(true);
                    m_skinTask.color = Color.green;
                }
                break;
            case "StarNumber":
                int curGetStarCount = PlayerPrefs.GetInt("GetSatrCount", 0);
                string str3 = string.Format("{0}/{1}", curGetStarCount, curSkinData.UnlockConditions);
                m_skinTask.text = str3;
                if (curGetStarCount >= curSkinData.UnlockConditions)
                {
                    m_taskMark.SetActive(true);
                    m_skinTask.color = Color.green;
                }
                break;
            // Diamond skins have no counter, so the text only says whether the skin is owned,
            // based on its UnlockStatus key.
            case "Diamond":
                m_skinTask.text = "未拥有";
                m_skinTask.color = Color.black;
                string unlockStatus = PlayerPrefs.GetString(string.Format("UnlockStatus{0}", skinID), "close");
                if (unlockStatus == "open")
                {
                    m_skinTask.text = "已拥有";
                    m_skinTask.color = Color.green;
                }
                break;
            default:
                break;
        }
        // Skin 0 counts as owned whatever its unlock type, which overrides the text set above. It
        // gets only the Use button, and not even that when it is already equipped.
        if (skinID == 0)
        {
            m_skinTask.color = Color.green;
            m_skinTask.text = "已拥有";
            m_taskMark.SetActive(false);
            if(PlayerPrefs.GetInt("CurSkinID", 0) == skinID)
            {
                m_useBtn.gameObject.SetActive(false);
                m_buyBtn.gameObject.SetActive(false);
                m_playBtn.gameObject.SetActive(false);
            }else
            {
                m_useBtn.gameObject.SetActive(true);
                m_buyBtn.gameObject.SetActive(false);
                m_playBtn.gameObject.SetActive(false);
            }

        }
        else
        {
            // For other skins, the stored UnlockStatus, which defaults to "close", decides between
            // Use and the locked-state buttons.
            string unlockStatus = PlayerPrefs.GetString(string.Format("UnlockStatus{0}", skinID), "close");
            if (unlockStatus == "open")
            {
                if (PlayerPrefs.GetInt("CurSkinID", 0) == skinID)
                {
                    m_useBtn.gameObject.SetActive(false);
                    m_buyBtn.gameObject.SetActive(false);
                    m_playBtn.gameObject.SetActive(false);
                }
                else
                {
                    m_useBtn.gameObject.SetActive(true);
                    m_buyBtn.gameObject.SetActive(false);
                    m_playBtn.gameObject.SetActive(false);
                }

            }
            else
            {
                if(curSkinData.UnlockType == "Diamond")
                {
                    m_useBtn.gameObject.SetActive(false);
                    m_buyBtn.gameObject.SetActive(true);
                    m_playBtn.gameObject.SetActive(false);
                    m_buyBtn.transform.Find("sprite/price").GetComponent<Text>().text = GameData.Instance.m_dataSD[skinID].Price + "";
                }
                else
                {
                    m_useBtn.gameObject.SetActive(false);
                    m_buyBtn.gameObject.SetActive(false);
                    m_playBtn.gameObject.SetActive(true);
                }

            }

        }

    }
    private void OnCloseBtnClick()
    {
        gameObject.SetActive(false);
        // Closing destroys the preview and resets the colour and mark that ShowLayerInit may have
        // changed, so the next opening starts plain.
        Destroy(m_skinImgParent.GetChild(0).gameObject);
        m_skinTask.color = Color.black;
        m_taskMark.SetActive(false);
    }
    private void OnBuyBtnClick()
    {
        int curCost = GameData.Instance.m_dataSD[skinID].Price;
        // Buying needs gold at least equal to the price. For example, with 50 gold a skin priced
        // 50 is bought, leaving 0.
        if (GoldManager.Instance.GetGold() >= curCost)
        {
            GoldManager.Instance.DecreaseGold(curCost);
            PlayerPrefs.SetString(string.Format("UnlockStatus{0}", skinID), "open");
            // Raising NewItem makes SkinTips show its mark until the skin is used.
            PlayerPrefs.SetString(string.Format("NewItem{0}", skinID), "true");
            // Rerunning ShowLayerInit after opening the skin refreshes the owned text and the
            // buttons. The explicit Use and Buy toggles below give the same result.
            ShowLayerInit(m_skin);
            m_useBtn.gameObject.SetActive(true);
            m_buyBtn.gameObject.SetActive(false);
        }
        else
        {
            // The shortage popup appears only while the Buy button is showing.
            if (m_buyBtn.IsActive())
            {
                m_popLayer.SetActive(true);
            }
        }
    }

    private void OnUseBtnClick()
    {
        // The choice is saved before InitSkin, which reads CurSkinID to instantiate that skin.
        PlayerPrefs.SetInt("CurSkinID", skinID);
        GameData.Instance.InitSkin();
        // Clearing NewItem removes this skin from the count that SkinTips shows.
        PlayerPrefs.SetString(string.Format("NewItem{0}", skinID), "false");
        m_useBtn.gameObject.SetActive(false);
        SceneManager.LoadScene("Game/JumpBall/Scenes/MainScene");
    }
    private void OnPlayBtnClick()
    {
        // Play unlocks nothing. It calls SkinManger's close handler and asks SkinManger to hide
        // this unlock layer.
        SkinManger.Instance.OnCloseBtnClick();
        SkinManger.Instance.SetUnlockLayerActive(false);
    }


}
