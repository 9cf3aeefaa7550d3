using System.Collections.Generic;

/// <summary>
/// Saved and loaded as a string-keyed dictionary.
/// </summary>
public interface ISerializable
{
    Dictionary<string, object> Save();

    void Load(Dictionary<string, object> data);
}
