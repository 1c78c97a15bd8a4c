/*
 * Lazily creates one shared Singleton<T> object per closed type T and returns it from Instance; T
 * only constrains the type and is never instantiated.
 */
using UnityEngine;

/// <summary>
/// 单例模式
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> where T:MonoBehaviour
{
    private static Singleton<T> _instance;

    /// <summary>
    /// 得到单例对象
    /// </summary>
    public static Singleton<T> Instance
    {
        get
        {
            if (_instance == null) _instance = new Singleton<T>();

            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }
}
