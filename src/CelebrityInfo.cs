/*
 * Unity asset of parallel per-celebrity arrays that all share one index.
 */
using UnityEngine;

public class CelebrityInfo : ScriptableObject
{
    public string[] Names;
    public int[] Fassila;
    public Sprite[] Images;
    public string[] Questions1;
    public string[] Questions2;
    public string[] Questions3;
}
