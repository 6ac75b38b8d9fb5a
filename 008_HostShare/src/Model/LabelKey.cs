namespace HostShare.Model
{
    /// <summary>
    /// A random record key: the key itself (Key, or the key as a string), and for any name a key
    /// derived from it (this[name], the key followed by the name).
    /// </summary>
    public class LabelKey
    {
        public LabelKey(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public string this[string name] => Key + name;

        public static implicit operator string(LabelKey label) => label.Key;

        public override string ToString() => Key;
    }
}
