// Stand-in for Easy Save (ES2): values saved by name in a file under
// Application.persistentDataPath, so that a later start reads what an earlier one saved.
using System;
using System.Globalization;
using UnityEngine;

public static class ES2
{
    public static void Save<T>(T data, string identifier)
    {
        SaveFile.Set("es2.json", identifier, Convert.ToString(data, CultureInfo.InvariantCulture));
    }

    public static T Load<T>(string identifier)
    {
        return (T)Convert.ChangeType(SaveFile.Get("es2.json", identifier), typeof(T), CultureInfo.InvariantCulture);
    }

    public static bool Exists(string identifier)
    {
        return SaveFile.Get("es2.json", identifier) != null;
    }
}

// Easy Save's type namespace, which a script names and does not use.
namespace ES2Types
{
    internal class Unused
    {
    }
}
