/*
 * Shows one property row as a key label and a value label, which are always set and toggled
 * together.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemPropertyView
{
    public UILabel name;
    public UILabel val;

    public void Init(string key, string value)
    {
        name.text = key;
        val.text = value;
    }

    public void SetActive(bool active)
    {
        name.gameObject.SetActive(active);
        val.gameObject.SetActive(active);
    }
}
