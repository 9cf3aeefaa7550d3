/*
 * Keeps the most recently awakened instance as a global that survives scene loads. Purchase shows
 * the shared waiting dialog.
 */
using UnityEngine;


public class MoneyManager : MonoBehaviour 
{
    public static MoneyManager Instance { get; private set; }

    public void Purchase(string item)
    {
         GUIWaiter.Instance.ShowDialog();
    }

    protected void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }
}
