/*
 * Holds one static OnGameComplete event handler shared across the game.
 */
using System;
using UnityEngine;

public class GameEvents
{
    public static EventHandler OnGameComplete;
}
