/*
 * A lazily created, single shared object that holds flags, a level number and strings, which other
 * code sets and reads through Instance. It does no work of its own, and the two time strings start
 * empty rather than null.
 */
using HyperCasual;
using UnityEngine;

public class ADInstance
{
    static ADInstance _instance;
    public bool IsPass_mfzs;
    public bool IsSkin;
    public bool IsDouble_fail;
    public bool IsWin;
    public bool IsExit;
    public bool IsServ;
    public bool Isaccomplish;
    public int Level;
    public string Customs;
    public bool Piano;
    public bool IsScene;
   
  
    public bool IsEngine;
   
    public string HoleTime = "";
    public string TimeNum = "";
    public static ADInstance Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ADInstance();
            }
            return _instance;
        }
    }
}
