/*
 * A named, serializable group of black-market items; viewAll is not serialized.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class MainItemsBM
{
    public string name;
    public List<BMItem> items = new List<BMItem>();
    [NonSerialized] public bool viewAll;
}
