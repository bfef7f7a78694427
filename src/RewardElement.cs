/*
 * Serializable record pairing an element with a discovered flag and a quantity, defaulting to one.
 */
using System;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.Events;

[Serializable]
public class RewardElement
{
    public Element element;
    public bool _discovered;
    public int quantity = 1;
}
