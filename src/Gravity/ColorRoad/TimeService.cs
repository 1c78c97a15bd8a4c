using System;
using System.Collections;
using UnityEngine;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// Runs the services' timed work as coroutines on one object that lives across scenes. A scheduled
    /// action waits its delay in real time, then runs.
    /// </summary>
    public class TimeService : MonoBehaviour
    {
        private static TimeService instance;

        public static TimeService Instance
        {
            get
            {
                if (!instance)
                {
                    instance = new GameObject("TimeService").AddComponent<TimeService>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }

        public IEnumerator CreateScheduledAction(Action action, TimeSpan delay)
        {
            yield return new WaitForSecondsRealtime((float) delay.TotalSeconds);
            action();
        }

        public void StartTask(IEnumerator task)
        {
            StartCoroutine(task);
        }

        public void StopTask(IEnumerator task)
        {
            StopCoroutine(task);
        }
    }
}
