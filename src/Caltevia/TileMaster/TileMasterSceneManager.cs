/*
 * On the first scene load, runs the base setup first and then opens the splash screen through the
 * shared scene manager singleton.
 */
using Caltevia;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Caltevia.TileMaster
{
    public class TileMasterSceneManager : Caltevia.SSSceneManager
    {

        protected override void OnFirstSceneLoad()
        {
            base.OnFirstSceneLoad();

            Debug.Log("11111111111111111111111111111111111111111111111111111111111");
            MonoSingleton<Caltevia.SceneManager>.Instance.OpenScene(ProjectConstants.Scenes.SplashScreen);
        }

        public void LogoutParseUser()
        {

        }


    }
}
