/*
 * Serializable data for one map settlement; unlocks holds indexes into the Player's settlements
 * that attacking this one makes available.
 */
using UnityEngine;
using System;
[Serializable]
public class Settlement
{
    public string name;
    public int population;
    public int defenseScore;
    public bool unlocked;
    public bool defeated;
    public int[] unlocks;
    public int sceneId = 1;
}
