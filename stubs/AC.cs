// Stand-in for Adventure Creator (AC): an Interaction logs its name and, a frame later as an
// action list runs, does what the scene hung on it; GlobalVariables keep booleans and floats by id
// and log each value set; the runtime inventory keeps the items added; the cursor manager keeps its
// display and logs each change; a Char keeps its state and walk animation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace AC
{
    public class Interaction : MonoBehaviour
    {
        public Action actions;

        public void Interact()
        {
            Debug.Log("Interaction " + name + " runs");
            if (actions != null)
                StartCoroutine(Run());
        }

        IEnumerator Run()
        {
            yield return null;
            actions();
        }
    }

    public static class GlobalVariables
    {
        static readonly Dictionary<int, bool> booleans = new Dictionary<int, bool>();
        static readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public static void SetBooleanValue(int id, bool value)
        {
            Debug.Log("Global variable " + id + " = " + value);
            booleans[id] = value;
        }

        public static bool GetBooleanValue(int id)
        {
            bool value;
            booleans.TryGetValue(id, out value);
            return value;
        }

        public static void SetFloatValue(int id, float value)
        {
            Debug.Log("Global variable " + id + " = " + value.ToString(CultureInfo.InvariantCulture));
            floats[id] = value;
        }

        public static float GetFloatValue(int id)
        {
            float value;
            floats.TryGetValue(id, out value);
            return value;
        }
    }

    public class RuntimeInventory
    {
        public readonly List<int> items = new List<int>();

        public void Add(int id, int amount, bool selectAfter, int playerID)
        {
            for (int i = 0; i < amount; i++)
                items.Add(id);
        }
    }

    public enum CursorDisplay
    {
        Always,
        Never
    }

    public class CursorManager
    {
        CursorDisplay display = CursorDisplay.Always;

        public CursorDisplay cursorDisplay
        {
            get { return display; }
            set
            {
                if (value != display)
                    Debug.Log("Cursor display " + value);
                display = value;
            }
        }
    }

    public static class KickStarter
    {
        public static readonly RuntimeInventory runtimeInventory = new RuntimeInventory();
        public static readonly CursorManager cursorManager = new CursorManager();
    }

    public enum CharState
    {
        Idle,
        Move
    }

    public class Char : MonoBehaviour
    {
        public CharState charState;
        public string walkAnimSprite;
    }
}
