// Replacement for Odin Inspector (Sirenix): inert editor attributes, plain base classes and an ordered dictionary.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
    public enum InfoMessageType { None, Info, Warning, Error }
    public enum ButtonSizes { Small, Medium, Large, Gigantic }

    public class ShowInInspectorAttribute : Attribute { }
    public class ReadOnlyAttribute : Attribute { }
    public class HideLabelAttribute : Attribute { }
    public class HideReferenceObjectPickerAttribute : Attribute { }
    public class InlinePropertyAttribute : Attribute { }
    public class HideInPlayModeAttribute : Attribute { }
    public class HideInEditorModeAttribute : Attribute { }
    public class AssetsOnlyAttribute : Attribute { }

    /// <summary>
    /// These attributes drop their conditions, messages and sizes, so nothing is hidden, shown or
    /// drawn; Odin reads them to shape the inspector.
    /// </summary>
    public class HideIfAttribute : Attribute
    {
        public HideIfAttribute(string condition, bool animate = true) { }
    }

    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition) { }
    }

    public class InfoBoxAttribute : Attribute
    {
        public InfoBoxAttribute(string message, InfoMessageType type = InfoMessageType.Info, string visibleIf = null) { }
    }

    public class MultiLinePropertyAttribute : Attribute
    {
        public MultiLinePropertyAttribute(int lines = 3) { }
    }

    public class ListDrawerSettingsAttribute : Attribute
    {
        public bool ShowIndexLabels { get; set; }
    }

    public class OnValueChangedAttribute : Attribute
    {
        public OnValueChangedAttribute(string action) { }
    }

    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(ButtonSizes size = ButtonSizes.Small) { }
        public ButtonAttribute(string name, ButtonSizes size = ButtonSizes.Small) { }
    }

    /// <summary>
    /// A plain MonoBehaviour here; Odin's version also serializes fields Unity cannot, such as
    /// dictionaries and interface-typed fields.
    /// </summary>
    public class SerializedMonoBehaviour : UnityEngine.MonoBehaviour { }
    public class SerializedScriptableObject : UnityEngine.ScriptableObject { }
}

namespace Sirenix.Serialization
{
    public class OdinSerializeAttribute : Attribute { }
}

namespace Sirenix.Utilities
{
    [Serializable]
    public class IndexedDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private readonly List<KeyValuePair<TKey, TValue>> items = new List<KeyValuePair<TKey, TValue>>();

        public int Count => items.Count;

        public void Add(TKey key, TValue value)
        {
            if (IndexOf(key) >= 0) throw new ArgumentException("An item with the same key has already been added: " + key);
            items.Add(new KeyValuePair<TKey, TValue>(key, value));
        }

        public int IndexOf(TKey key)
        {
            var cmp = EqualityComparer<TKey>.Default;
            for (int i = 0; i < items.Count; i++)
                if (cmp.Equals(items[i].Key, key)) return i;
            return -1;
        }

        public KeyValuePair<TKey, TValue> Get(int index) => items[index];

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
