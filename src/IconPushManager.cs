/*
 * Shows promotional icons supplied by AndroidManager in up to three FairyGUI slots: a bottom list
 * and two single icons. BindUI reads the icon count and URLs into two lists and sets slot
 * visibility by count. It then calls renderIcon, which fills the loaders with URLs drawn from
 * iconList and hooks clickIcon. oriList keeps the original order, so a click can report the index
 * of the clicked URL, while iconList is the pool that is drawn from and swapped against. Off
 * Android, BindUI hides all three slots; getInst provides a single lazily created instance.
 */
using System.Security.Cryptography;
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using System;
using DG.Tweening;
using DW;

public class IconPushManager : BaseSprite
{
    /// <summary>
    /// Set only on Android inside BindUI; renderIcon chooses its branch from this value.
    /// </summary>
    private int iconCount = 0;
    List<string> iconList= new List<string>();
    List<string> oriList = new List<string>();
    private static IconPushManager _inst;
    /// <summary>
    /// The constructor initialises AndroidManager on Android only.
    /// </summary>
    public IconPushManager()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.Init();
        }

    }

    public static IconPushManager getInst()
    {
        if (_inst == null)
        {
            _inst = new IconPushManager();
        }
        return _inst;
    }

    public void BindUI(GComponent bottomUI,GComponent icon1,GComponent icon2)
    {
        Debug.Log("BindUIBindUIBindUIBindUIBindUI");
        Debug.Log(Application.platform);
        if (Application.platform == RuntimePlatform.Android)
        {
            // Fresh lists on each bind, so a rebind starts again from the full set; both lists
            // receive the same URLs in index order.
            iconList = new List<string>();
            oriList = new List<string>();
            iconCount = AndroidManager.GetIconCount();
            Debug.Log("icon<<<<<<<<<<<<<<<<<<<<<<<<<<<<<" + iconCount);
            for (int i = 0; i < iconCount; i++)
            {
                iconList.Add(AndroidManager.GetIconURL(i));
                oriList.Add(AndroidManager.GetIconURL(i));
            }
            // By count: 0 hides all three slots. 1 shows bottomUI and the first present single
            // icon. 2 shows the first present of icon1, icon2 or bottomUI. 3 shows both icons. 4
            // shows bottomUI, or both icons if it is null. 5 shows bottomUI plus one icon, or both
            // icons. 6 or more shows both icons. Slots not mentioned keep their current
            // visibility.
            if (iconCount == 0)
            {
                if (bottomUI != null)
                {
                    bottomUI.visible = false;
                }
                if (icon1 != null)
                {
                    icon1.visible = false;
                }
                if (icon2 != null)
                {
                    icon2.visible = false;
                }
            }
            else if (iconCount == 1)
            {
                Debug.Log("1111111111111111111111111111111");

                if (icon1 != null)
                {
                    icon1.visible = true;
                    if (icon2 != null) icon2.visible = false;
                    bottomUI.visible = true;  
                    Debug.Log("22222222222222222222222222222222222");
                }
                else if (icon2 != null)
                {
                    icon2.visible = true;
                    if (icon1 != null) icon1.visible = false;
                    bottomUI.visible = true;
                    Debug.Log("33333333333333333333333333333333333333");
                }
                else
                {
                    bottomUI.visible = true;
                    Debug.Log("44444444444444444444444444444444");
                }
            }
            else if(iconCount == 2)
            {
                if (icon1 != null)
                {
                    icon1.visible = true;
                }
                else if (icon2 != null)
                {
                    icon2.visible = true;
                }
                else
                {
                    bottomUI.visible = true; 
                }
            }
            else if (iconCount <= 4)
            {
                if (bottomUI != null && iconCount >= 4)
                {
                    bottomUI.visible = true;
                }
                else
                {
                    if (icon1 != null)
                    {
                        icon1.visible = true;
                    }
                    if (icon2 != null)
                    {
                        icon2.visible = true;
                    }
                }
     
            }
            else if (iconCount <= 5)
            {
                if (bottomUI != null)
                {
                    bottomUI.visible = true;
                    if (icon1 != null)
                    {
                        icon1.visible = true;
                    
                    }
                    else if (icon2 != null)
                    {
                        icon2.visible = true;
                        
                    }
                }
                else
                {
                    if (icon1 != null)
                    {
                        icon1.visible = true;

                    }
                    if (icon2 != null)
                    {
                        icon2.visible = true;

                    }
                }
            }
            else
            {
                if (icon1 != null)
                {
                    icon1.visible = true;


                }
                if (icon2 != null)
                {
                    icon2.visible = true;


                }

            }
        }
        else
        {
            Debug.Log("elseelseelseelse");
            
            if (bottomUI != null)
            {
                bottomUI.visible = false;
            }
            if (icon1 != null)
            {
                icon1.visible = false;
            }
            if (icon2 != null)
            {
                icon2.visible = false;
            }
        }
        // renderIcon runs on every platform and for any count.
        renderIcon(bottomUI,icon1,icon2);
    }

    private void renderIcon(GComponent bottomUI,GComponent icon1,GComponent icon2)
    {
        Debug.Log("1111111111111111");

        // With four or more icons and a bottom list, each list item takes one URL first, and the
        // single icons get what remains. For 4 or 5 icons only the first present single icon is
        // filled; for 6 or more both are. Example: 5 icons and a 3-item list leave 2 URLs, but
        // only icon1 (or icon2 if icon1 is null) takes one.
        if (iconCount >= 4 && bottomUI != null)
        {
            for (int i = 0; i < bottomUI.GetChild("list").asList.numChildren; i++)
            {
                Debug.Log("222222222222");
                bottomUI.GetChild("list").asList.GetChildAt(i).asCom.GetChild("loader").asLoader.url = iconList.randomRemove();
                bottomUI.GetChild("list").asList.GetChildAt(i).onClick.Add(clickIcon);

                Debug.Log("33333333333333");
            }
            if (iconCount < 6)
            {
                if (icon1 != null)
                {
                    icon1.GetChild("loader").asLoader.url = iconList.randomRemove();
                    icon1.onClick.Add(clickIcon);
                }
                else if (icon2 != null)
                {
                    icon2.GetChild("loader").asLoader.url = iconList.randomRemove();
                    icon2.onClick.Add(clickIcon);
                }
            }
            else
            {
                if (icon1 != null)
                {
                    icon1.GetChild("loader").asLoader.url = iconList.randomRemove();
                    icon1.onClick.Add(clickIcon);
                }
                if (icon2 != null)
                {

                    icon2.GetChild("loader").asLoader.url = iconList.randomRemove();
                    icon2.onClick.Add(clickIcon);
                }
            }
        }
        else if (iconCount < 2)
        {
            if (icon1 != null)
            {
                icon1.GetChild("loader").asLoader.url = iconList.randomRemove();
                icon1.onClick.Add(clickIcon);
            }
            else if (icon2 != null)
            {
                icon2.GetChild("loader").asLoader.url = iconList.randomRemove();
                icon2.onClick.Add(clickIcon);
            }
        }
        else
        {
            if (icon1 != null)
            {
                icon1.GetChild("loader").asLoader.url = iconList.randomRemove();
                icon1.onClick.Add(clickIcon);
            }
            if (icon2 != null)
            {
                icon2.GetChild("loader").asLoader.url = iconList.randomRemove();
                icon2.onClick.Add(clickIcon);
            }
        }

    }

    private void clickIcon(EventContext context)
    {
        Debug.Log("aaaaaaaaaaaaaaaaaa");
        // Reports the clicked URL's position in oriList, which matches the index used with
        // AndroidManager in BindUI; IndexOf gives -1 if the URL is absent.
        AndroidManager.OnIconClicked(oriList.IndexOf((context.sender as GComponent).GetChild("loader").asLoader.url));
        Debug.Log("bbbbbbbbbbbbbbbbbb");
        // While unused URLs remain, the clicked loader's URL is replaced with the value
        // randomExchange returns from iconList for the current URL.
        if (iconList.Count > 0)
        {
            (context.sender as GComponent).GetChild("loader").asLoader.url = iconList.randomExchange((context.sender as GComponent).GetChild("loader").asLoader.url);
            
        }
    }
}
