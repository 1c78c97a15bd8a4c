/*
 * Runs a ten-step revive countdown with a draining fill image. OnEnable resets the count and
 * subscribes to the rewarded-video success and failure events, and OnDisable unsubscribes. If the
 * countdown expires, the pass button is pressed, or the video fails, the panel hides and
 * ButtonCanvas.ADRearyFail is called. If the video succeeds, ButtonCanvas.PostRewardAd is called
 * instead. Pressing the video button pauses the countdown while the ad runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AxeHit
{
	public class ReviveCtrl : MonoBehaviour
	{
		[SerializeField] private Image m_TimerBG;
		[SerializeField] private Text m_TimerText;

        private float BGFillValue = 1;
        private int m_TotalTime = 10;
        private float m_TimerInterval;
        private ButtonCanvas buttonCanvas;
        private bool isPause;

        void OnEnable()
        {
            // Re-enabling the panel restarts the countdown from 10 and clears any pause left by an
            // earlier video.
            m_TotalTime = 10;
            m_TimerText.text = m_TotalTime.ToString();
            m_TimerBG.fillAmount = BGFillValue;
            isPause = false;

            EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_success", VideoSuccess);
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_fail", VideoFail);

        }
        void OnDisable()
        {

            EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_success", VideoSuccess);
            EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_fail", VideoFail);

        }

        private void VideoFail(object _data)
        {
            buttonCanvas.ADRearyFail(null);
            gameObject.SetActive(false);
        }
        private void VideoSuccess(object _data)
        {
            buttonCanvas.PostRewardAd();
            gameObject.SetActive(false);
        }

        void Start ()
		{
            // buttonCanvas is found only once, in Start.
            buttonCanvas = FindObjectOfType<ButtonCanvas>();
		}

		void Update()
        {
            // Set by OnVideoBtnClick, so the timer freezes until the video result arrives.
            if (isPause) return;

            if (m_TimerInterval < 1f)
            {
                m_TimerInterval += Time.deltaTime;
                // The fill drains by a fixed amount per frame rather than per second. At 60 fps it
                // loses about 0.096 a second and empties after 625 frames, which is roughly 10.4
                // seconds.
                m_TimerBG.fillAmount -= 0.0016f;
                if (m_TimerBG.fillAmount <= 0) m_TimerBG.fillAmount = 0;
            }
            else
            {
                m_TimerInterval = 0f;
                m_TotalTime--;
                // The label shows 10 down to 0. The panel closes on the following second, when the
                // count reaches -1, which is about 11 seconds after the panel was enabled.
                if (m_TotalTime <= -1)
                {
                    // Hiding the panel triggers OnDisable, which removes the video listeners
                    // before the failure callback runs.
                    gameObject.SetActive(false);
                    buttonCanvas.ADRearyFail(null);
                }
                else
                {
                    m_TimerText.text = m_TotalTime.ToString();
                }
            }
        }



        public void OnVideoBtnClick()
        {
            isPause = true;
            ADManager.Instance.OpenAd("level_fail_mfzs");
			
        }

        public void OnPassBtnClick()
        {
            gameObject.SetActive(false);
            buttonCanvas.ADRearyFail(null);
        }
	}
}
