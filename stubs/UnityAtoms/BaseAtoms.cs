// Stand-in for Unity Atoms (UnityAtoms.BaseAtoms): each reference and variable is a plain holder of its Value.
using System;

namespace UnityAtoms.BaseAtoms
{
    [Serializable]
    public class BoolReference
    {
        public bool Value { get; set; }
    }

    /// <summary>
    /// A plain holder with no change event, unlike Unity Atoms, whose BoolVariable is a
    /// ScriptableObject that raises Changed on set.
    /// </summary>
    public class BoolVariable
    {
        public bool Value { get; set; }
    }

    public class StringVariable
    {
        public string Value { get; set; }
    }
}
