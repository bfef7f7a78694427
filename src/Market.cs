/*
 * Serializable data for a seller's market: Market holds the seller's name, descriptions, offered
 * entries and a time counter, while ElementMarket records one offer's price, coin type, quantity,
 * slot and sold flag.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
[Serializable]
public class Market
{
    public string NameSeller;    
    [SerializeField]
    public List<ElementMarket> Elements;
    public float ActTime;
    public List<string> DescriptionSeller;
    public int PriceActualize;
    public Market()
    {                
    }
    public void InitTime(float time) {
        this.ActTime = time;
    }
    /// <summary>
    /// Adds onto the current ActTime, which starts at 0 unless InitTime set it.
    /// </summary>
    public void AddTime(float time) {
        this.ActTime = this.ActTime + time;
    }
}

[Serializable]
public class ElementMarket {
    [SerializeField]
    public double id;
    public Element _Element;
    public int Price;
    public CoinType Coin;
    public bool Sold;
    public int quantity;
    public int slot;
}
