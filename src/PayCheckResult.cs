/*
 * Declares two serializable data classes: a reward request carrying ids, coins, two pieces and a
 * signature, and the matching response with an error code, a message and signed result fields.
 * PayManager serialises both with JsonUtility.
 */
using System;
using UnityEngine;

[System.Serializable]
public class HongbaoDataInfo
{
    public string pid;
    public string lsn;
    public string appid;
    public int coins;
    public string pieceA;
    public string pieceB;
    public string sign;
}

[System.Serializable]
public class HongbaoDataResponse
{
    public int error;
    public string msg;
    public int resCoins;
    public string resPieceA;
    public string resPieceB;
    public string resSign;
}
