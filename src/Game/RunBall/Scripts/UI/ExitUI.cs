/*
 * Quit confirmation built from "ExitUI". Once loaded it sits on the "Top" layer with controller c1
 * at 1; the sure button calls AndroidManager.ApplicationExit, and the cancel button sets c1 to 0
 * and disposes the panel.
 */
using UnityEngine;
using FairyGUI;

namespace Game.RunBall.Scripts.UI
{
    public class ExitUI : BaseSprite
    {

        public string name = "ssss";
        public ExitUI()
        {
            createUIAsync("Main_RunBall", "ExitUI", uiComplete);
        }

        private void uiComplete(object obj)
        {
            LayerManager.getInst().getLayer("Top").AddChild(mainView);
            mainView.GetController("c1").selectedIndex = 1;
            mainView.GetChild("sureBtn").onClick.Add(() => {
                AndroidManager.ApplicationExit();
            });

            mainView.GetChild("cancelBtn").onClick.Add(() => {
                Debug.Log("退出取消");
                mainView.GetController("c1").selectedIndex = 0;
                dispose();
             });
        }

        /// <summary>
        /// Maps isActive true to c1 index 1 and false to index 0, the same states the load callback
        /// and the cancel button set.
        /// </summary>
        public void SetActive(bool isActive)
        {
            if(isActive == true)
            {
                mainView.GetController("c1").selectedIndex = 1;
            }else
            {
                mainView.GetController("c1").selectedIndex = 0;
            }
        }
    }
}
