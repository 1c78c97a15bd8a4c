/*
 * A lazily created singleton tutorial overlay that loads the GuideUI panel asynchronously. Close
 * disposes it and clears the instance, so a later Instance call builds a new one.
 */
#define WEIXIN
using FairyGUI;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;

/*
 * 引导界面
 * 
 */

public class GuideUI_IXBEDOR : BaseSprite
{
    public static GuideUI_IXBEDOR _instance;
    public static GuideUI_IXBEDOR Instance(){
        if (_instance == null)
            _instance = new GuideUI_IXBEDOR();
        return _instance;
    }


    public GuideUI_IXBEDOR() : base()
	{	
        createUIAsync ("MainView_IXBEDOR", "GuideUI", uiComplete, false, "Sprite", true);
	}

    private void uiComplete (object _data)
	{

	}

	private void Show ()
	{
		mainView.visible = true;
    }

    public void Close ()
	{
		dispose ();
        _instance = null;
	}

  


}
