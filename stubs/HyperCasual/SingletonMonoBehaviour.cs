// Stand-in for the HyperCasual template's SingletonMonoBehaviour<T> (namespace HyperCasual): a
// MonoBehaviour whose static Instance is the first live instance, set in Awake or else found in the
// scene (null when the scene has none). Template code kept only so that src/ActivePopup.cs and
// src/AdButtonManager.cs (which nothing calls) compile and run.
using UnityEngine;

namespace HyperCasual
{
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        static SingletonMonoBehaviour() { Engine.OnReset += () => instance = null; }

        public static T Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<T>();
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance == null) instance = this as T;
        }
    }
}
