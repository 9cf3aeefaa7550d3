// Stand-in for the NGUI UI kit: widgets as plain state (labels, sprites, textures, sliders), button
// messages, the
// UI camera's touch id, the UI sound volume, and Localization read from Resources/Localization.txt.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
    [SerializeField]
    float rawValue = 1;

    /// <summary>Kept within 0..1.</summary>
    public float value { get { return rawValue; } set { rawValue = Mathf.Clamp01(value); } }
}

/// <summary>A button that sends a message to its target when clicked.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick() { target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
}

public class UICamera : MonoBehaviour
{
    public static int currentTouchID = -1;

    /// <summary>Whether a UI element lies under the screen point; the host delivers UI input by object, so none does.</summary>
    public static bool Raycast(Vector3 position) { return false; }
}

public static class NGUITools
{
    public static float soundVolume = 1;
}

/// <summary>The table: Resources/Localization.txt, lines of KEY,Text (a quoted text may hold commas).</summary>
public static class Localization
{
    static Dictionary<string, string> table;

    public static string Get(string key)
    {
        if (table == null)
        {
            table = new Dictionary<string, string>();
            var asset = Resources.Load("Localization") as TextAsset;
            if (asset != null)
                foreach (var line in asset.text.Split('\n'))
                {
                    var comma = line.IndexOf(',');
                    if (comma <= 0) continue;
                    var text = line.Substring(comma + 1).TrimEnd('\r');
                    if (text.StartsWith("\"") && text.EndsWith("\"")) text = text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
                    table[line.Substring(0, comma)] = text.Replace("\\n", "\n");
                }
        }
        string value;
        return table.TryGetValue(key, out value) ? value : key;
    }
}
