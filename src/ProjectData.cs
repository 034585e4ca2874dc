/*
 * Holds build-wide settings as a ScriptableObject: target platform, company choice, and car and
 * map counts.
 */
using System;
using UnityEngine;

public class ProjectData : ScriptableObject
{
    public Platforms CurrentPlatform;
    public Companies CurrentCompany;

    [Range(1, 40)] public int CarCount = -1;
    [Range(1, 5)] public int MapCount = -1;

    public enum Platforms { Android, IOS }
    public enum Companies { Calritra, Dalvenor }
}
