/*
 * Defines the shared data for shop items. ItemProperty holds one caption/value row for display.
 * BuyableItem adds id, price, bonus, type and minimum level, and leaves usability and purchase
 * handling to subclasses. Save and Load route the item's fields through dictionary serialization
 * helpers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemProperty
{
    public readonly string value;
    public readonly string caption;
    public readonly string money;

    /// <summary>
    /// money is optional and stays null when not given.
    /// </summary>
    public ItemProperty(string caption, string value, string money = null)
    {
        this.caption = caption;
        this.value = value;
        this.money = money;
    }
}

[Serializable]
public abstract class BuyableItem : ISerializable
{
    public string id = string.Empty;
    public Price price = new Price();
    public float itemBonus = 1f;

    public BuyableItemType itemType;

    /// <summary>
    /// Private, but still stored by Unity because of SerializeField, so it can be set per item in
    /// assets.
    /// </summary>
    [SerializeField]
    private int minLevel = 1;

    /// <summary>
    /// True once the player's level is at least minLevel. For example, minLevel 5 needs level 5 or
    /// higher.
    /// </summary>
    public bool MinLevelOk { get { return minLevel <= DataModel.PlayerInfo.level; } }

    public abstract bool CanBeUsed(string carId);

    public virtual List<ItemProperty> GetProperties() { return new List<ItemProperty>(); }

    public Dictionary<string, object> Save() { return this.SimpleSerialize(); }

    public void Load(Dictionary<string, object> data) { this.LoadFromDictionary(data); }

    public abstract void MarkAsBought();
}
