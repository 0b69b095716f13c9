/*
 * Plain snapshot of a growing item's start time, durations, ids and quantity, as AgriProductInfo
 * objects filled by GetInfo.
 */
using System;
using UnityEngine;

public class AgriProductInfo
{
    public DateTime startTime;
    public float originTotalTime;
    public float initTime;
    public int foodId;
    public int materialId;
    public int fieldId;
    public int foodQuantity;
    public int type;

    /// <summary>
    /// When type is never set it stays 0, which matches ANIMAL.
    /// </summary>
    public static class Kind
    {
        public const int ANIMAL = 0;
    }
}
