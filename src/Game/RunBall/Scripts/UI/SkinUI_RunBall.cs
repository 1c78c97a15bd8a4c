/*
 * Provides the RunBall skin picker, a FairyGUI panel over a looping list of 21 skins, together
 * with UserManager, the singleton that holds and persists the player's money, owned skins and best
 * point in PlayerPrefs. The constructor loads the "SkinUI" view asynchronously, and all wiring
 * waits for uiComplete. From then on, every scroll runs doSpecialEffect, which scales items by
 * their distance from the centre and sets the current index and the "c1" state: 0 for locked with
 * a price, 1 for owned, 2 for equipped. Buying, the skin video and selecting all write to
 * UserManager through 1-based string ids ("1".."21"). removeSelf removes both listeners before
 * disposing.
 */
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace Game.RunBall.Scripts.UI
{
    public class SkinUI_RunBall : BaseSprite
    {
        /// <summary>
        /// Only decides whether the video button is shown, and doSpecialEffect applies it on every
        /// refresh.
        /// </summary>
        private bool isSkinAD;
        private GList _list;

        public SkinUI_RunBall(bool ad)
        {
            isSkinAD = ad;
            // mainView is usable only once uiComplete runs, yet the BackMenu listener is added
            // immediately.
            createUIAsync("Main_RunBall", "SkinUI", uiComplete);
            EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        }

        void BackMenu(object _data)
        {
            removeSelf();
        }


        void uiComplete(object _data)
        {
            mainView.GetChild("closeBtn").onClick.Add(removeSelf);
            mainView.GetChild("btnYinsi").onClick.Add(() => { AndroidManager.OpenPrivacyPolicy(); });

            _list = mainView.GetChild("list").asList;
            _list.margin = new Margin();
            // The list is virtual and looping, so it creates only the items in view and wraps
            // indices. numItems 21 matches the 21 prices in arr and the 1..21 range in
            // hasCanGetSkin.
            _list.SetVirtualAndLoop();
            _list.itemRenderer = renderListItem;
            _list.numItems = 21;

            // In this mode every skin from "1" to "21" not already owned is granted. The IndexOf
            // check keeps skinList free of duplicates, and each setSkin call rewrites the saved
            // list.
            if (GameDefines.isBanhao)
            {
                for (int i = 0; i < _list.numItems; i++)
                {
                    string tempStr = "" + (i + 1);
                    if (UserManager.GetInst().skinList.IndexOf(tempStr) == -1)
                    {
                        UserManager.GetInst().setSkin(tempStr);
                    }
                }
            }

            _list.scrollPane.onScroll.Add(doSpecialEffect);
            // Runs once before any scroll so the scales and the c1 state are correct when the
            // panel opens. setIndex then scrolls to the equipped skin.
            doSpecialEffect();
            setIndex();
            mainView.GetChild("buyItem").onClick.Add(buyItem);
            mainView.GetChild("video").onClick.Add(seeVideo);
            mainView.GetChild("selectBtn").onClick.Add(selectSkin);

            // Registered only after the view exists, because getSkin writes to mainView.
            EventManager.GetInstance.AddEventListener("skin_video_success", getSkin);
            
            mainView.GetChild("ballSkin").visible =false;
            mainView.GetChild("n3").visible =false;

            
        }

        void selectSkin()
        {
            // currentIndex is 0-based and skin ids are 1-based, so index 4 equips skin 5.
            UserManager.GetInst().currentSkin = currentIndex + 1;
            Debug.Log(UserManager.GetInst().currentSkin);
            EventManager.GetInstance.DispatchEvent("selectSkin");
            _list.RefreshVirtualList();
            doSpecialEffect();
        }

        void getSkin(object _data)
        {
            Debug.Log("====================>>");
            mainView.GetController("c1").selectedIndex = 1;
            // The skin granted is the one under currentIndex when the event arrives. The list
            // refresh and doSpecialEffect then update the grey icon and the c1 state.
            UserManager.GetInst().setSkin("" + (currentIndex + 1));
            _list.RefreshVirtualList();
            doSpecialEffect();
        }

        void seeVideo(EventContext context)
        {
            // The chosen skin id is stored on UserManager before the "skin" ad opens.
            UserManager.GetInst().seeVideoSkinId = "" + (currentIndex + 1);
            ADManager.Instance.OpenAd("skin");
        }

        void buyItem(EventContext context)
        {          
            Debug.Log("ffffffffffffffffffffffffffff");
            // The price is spent through a negative setMoney. The button is enabled only when
            // money covers arr[currentIndex], so 600 money buying a 500 skin leaves 100.
            UserManager.GetInst().setMoney(-arr[currentIndex]);
            UserManager.GetInst().setSkin("" + (currentIndex + 1));
            mainView.GetController("c1").selectedIndex = 1;
            // Setting numItems again makes the list re-render its items, so the bought skin's icon
            // loses its grey.
            _list.numItems = 21;
        }


        void doSpecialEffect()
        {
            // midX is the viewport centre in list content coordinates. An item scales by 1 + (1 −
            // d/w) × 0.24 when its centre is within one width of it, so w 200 and d 50 give 1.18
            // and d 0 gives 1.24; any farther item stays at 1.
            float midX = _list.scrollPane.posX + _list.viewWidth / 2;
            // numChildren counts only the items the virtual list has created, not all 21.
            float cnt = _list.numChildren;
            for (int i = 0; i < cnt; i++)
            {
                GObject obj = _list.GetChildAt(i);
                float dist = Mathf.Abs(midX - obj.x - obj.width / 2);
                if (dist > obj.width)
                {
                    obj.SetScale(1, 1);
                }
                else
                {
                    float ss = 1 + (1 - dist / obj.width) * 0.24f;

                    obj.SetScale(ss, ss);
                }
            }

            // The item after the first one in view is taken as the centred one, with wraparound.
            // For example, a first-in-view of 20 gives (20 + 1) % 21 = 0, which is skin 1.
            currentIndex = (_list.GetFirstChildInView() + 1) % _list.numItems;
            if (UserManager.GetInst().skinList.IndexOf("" + (currentIndex + 1)) != -1)
            {
                if (currentIndex + 1 == UserManager.GetInst().currentSkin)
                {
                    mainView.GetController("c1").selectedIndex = 2;
                }
                else
                {
                    mainView.GetController("c1").selectedIndex = 1;
                }
            }
            else
            {
                mainView.GetController("c1").selectedIndex = 0;
                // A locked skin shows its price from arr. The buy button is disabled while money
                // is below that price.
                mainView.GetChild("buyItem").asCom.GetChild("txt").text = "" + arr[currentIndex];
                if (UserManager.GetInst().money >= arr[currentIndex])
                {
                    mainView.GetChild("buyItem").enabled = true;
                }
                else
                {
                    mainView.GetChild("buyItem").enabled = false;
                }
            }

            if (!isSkinAD)
            {
                mainView.GetChild("video").visible = false;
            }
            else
            {
                mainView.GetChild("video").visible = true;
            }
        }

        /// <summary>
        /// The price of each list index, so index 0 is skin 1 at 0. It has one entry per item and
        /// must stay in step with numItems 21.
        /// </summary>
        int[] arr = new int[]
        {
            0,
            100,
            500,
            500, 500,
            500, 1000,
            1000,
            1000,
            1000,
            1000, 1500,
            1500,
            2000,
            3500,
            3500,
            3500,
            3500,
            4500,
            4500,
            4500
        };
        private int currentIndex = 0;

        /// <summary>
        /// The icon name is "icon_" plus the 1-based id. A skin is greyed when it is not in
        /// skinList, and its own c1 is 1 only for the equipped skin.
        /// </summary>
        void renderListItem(int index, GObject obj)
        {
            (obj as GComponent).GetChild("loader").asLoader.url = UIPackage.GetItemURL("Main_RunBall", "icon_" + (index + 1));

            if (UserManager.GetInst().skinList.IndexOf("" + (index + 1)) != -1)
            {
                (obj as GComponent).GetChild("loader").asLoader.grayed = false;
            }
            else
            {
                (obj as GComponent).GetChild("loader").asLoader.grayed = true;
            }


            if (index + 1 == UserManager.GetInst().currentSkin)
            {
                (obj as GComponent).GetController("c1").selectedIndex = 1;
            }
            else
            {
                (obj as GComponent).GetController("c1").selectedIndex = 0;
            }
        }

        void setIndex()
        {
            // Scrolls so that currentSkin − 2 is first in view, which makes currentSkin − 1 the
            // index doSpecialEffect picks. For currentSkin 1 this gives −1, so it wraps to 20, and
            // doSpecialEffect then yields index 0.
            if (UserManager.GetInst().currentSkin - 2 < 0)
            {
                _list.ScrollToView(UserManager.GetInst().currentSkin - 2 + 21, true);
            }
            else
            {
                _list.ScrollToView(UserManager.GetInst().currentSkin - 2, true);
            }
        }
        
        void removeSelf()
        {
            // Also used as the close button handler. Both listeners are removed before dispose so
            // that later events no longer reach this panel.
            EventManager.GetInstance.RemoveEventListener("BackMenu",BackMenu);
            EventManager.GetInstance.RemoveEventListener("skin_video_success", getSkin);
            dispose();
        }
    }


    public class UserManager
    {
        /// <summary>
        /// Created lazily on the first GetInst call. Every caller in this file shares this one
        /// instance.
        /// </summary>
        private static UserManager _ins;

        public static UserManager GetInst()
        {
            if (_ins == null)
            {
                _ins = new UserManager();
            }

            return _ins;
        }

        public float maxPoint;
        public int playCount;

        public int money;
        /// <summary>
        /// Starts at 1 for each new instance, and the constructor does not read it from
        /// PlayerPrefs.
        /// </summary>
        public int currentSkin = 1;
        public ArrayList skinList = new ArrayList();

        public string seeVideoSkinId = "";

        public UserManager()
        {
            maxPoint = PlayerPrefs.GetFloat("run_point", 0);

            // Owned skins are saved as comma-separated ids, and the "1" default means a fresh save
            // owns skin 1. For example, "1,3,7" loads as the strings "1", "3" and "7".
            string team = PlayerPrefs.GetString("run_skin", "1");

            string[] arr = team.Split(',');
            for (int i = 0; i < arr.Length; i++)
            {
                skinList.Add(arr[i]);
            }
            money = PlayerPrefs.GetInt("run_money", 0);
        }

        public void setPoint(float value)
        {
            float my = PlayerPrefs.GetFloat("run_point", 0);

            // Only a value strictly above the stored best replaces it. Equal or lower values are
            // ignored.
            if (value > my)
            {
                PlayerPrefs.SetFloat("run_point", value);
                maxPoint = value;
            }
        }

        /// <summary>
        /// Builds the ids "1".."21", removes every owned id and returns a random remaining one. It
        /// returns "" once all 21 are owned. The int overload of Random.Range excludes its upper
        /// bound, so the pick is always a valid index.
        /// </summary>
        public string hasCanGetSkin()
        {
            ArrayList temp = new ArrayList();
            for (int i = 1; i <= 21; i++)
            {
                temp.Add("" + i);
            }

            foreach (string str in skinList)
            {
                temp.Remove(str);
            }

            if (temp.Count > 0)
            {
                return temp[Random.Range(0, temp.Count)].ToString();
            }

            return "";
        }

        public void setSkin(string skin)
        {
            // Appends the id, then saves the whole list joined by commas with the trailing comma
            // cut off, so the strings "1" and "4" are saved as "1,4".
            skinList.Add(skin);
            string temp = "";
            foreach (string str in skinList)
            {
                temp = temp + str + ",";
            }

            temp = temp.Substring(0, temp.Length - 1);

            PlayerPrefs.SetString("run_skin", temp);
        }

        public void setMoney(int value)
        {
            // A negative value spends money. The total is clamped at 0, saved, and "refreshMoney"
            // is dispatched so money displays can update.
            GetInst().money += value;
            if (money < 0)
            {
                money = 0;
            }

            PlayerPrefs.SetInt("run_money", money);
            EventManager.GetInstance.DispatchEvent("refreshMoney", null);
        }
    }
}
