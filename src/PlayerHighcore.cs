/*
 * Abstract base for high-score data that is saved to and loaded from a dictionary with string
 * keys.
 */
using System.Collections.Generic;

public abstract class PlayerHighcore : ISerializable
{
    public abstract Dictionary<string, object> Save();

    public abstract void Load(Dictionary<string, object> data);
}
