/*
 * A lazily created singleton holding one flag, Language, which SuccessUI reads to choose its
 * native ad placement.
 */
using UnityEngine;

public class SetLanguage
{
    public static SetLanguage _instance;

    public static SetLanguage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SetLanguage();
            }
            return _instance;
        }
    }
    public bool Language=false;
}
