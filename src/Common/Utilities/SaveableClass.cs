using System;

namespace Common.Utilities
{
    /// <summary>
    /// Base of the data that SaveLoadDataFileHeler writes to and reads from a JSON file under
    /// persistentDataPath.
    /// </summary>
    [Serializable]
    public abstract class SaveableClass
    {
    }
}
