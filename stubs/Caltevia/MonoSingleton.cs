// Stand-in for the Caltevia template's MonoSingleton<T>: a MonoBehaviour whose static Instance is the
// first live instance (set in Awake, else found in the scene); when there is none, one is made on a
// new GameObject named after the type.
using UnityEngine;

namespace Caltevia
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        static MonoSingleton() { Engine.OnReset += () => instance = null; }

        public static T Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<T>();
                if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance == null) instance = this as T;
        }
    }
}
