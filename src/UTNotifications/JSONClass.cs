/*
 * Holds a JSON object as a string-keyed dictionary of child nodes and implements JSONNode's key,
 * index, remove and output operations over it. Index access and removal by index follow the
 * dictionary's enumeration order. Text output escapes each key and lets each child format itself,
 * while Serialize writes a tag, a count, and then key and child pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace UTNotifications {
public class JSONClass : JSONNode, IEnumerable {
    private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();
    public JSONClass() {
    }
    public override JSONNode this[string aKey] {
        get {
            // A missing key yields a JSONLazyCreator tied to this object and the key instead of
            // null, and this read adds no entry to m_Dict.
            if(m_Dict.ContainsKey(aKey))
                return m_Dict[aKey];
            else
                return new JSONLazyCreator(this, aKey);
        }
        set {
            // Overwrites an existing key instead of calling Add, which throws on duplicates.
            if(m_Dict.ContainsKey(aKey))
                m_Dict[aKey] = value;
            else
                m_Dict.Add(aKey, value);
        }
    }
    public override JSONNode this[int aIndex] {
        get {
            if(aIndex < 0 || aIndex >= m_Dict.Count)
                return null;
            return m_Dict.ElementAt(aIndex).Value;
        }
        set {
            if(aIndex < 0 || aIndex >= m_Dict.Count)
                return;
            string key = m_Dict.ElementAt(aIndex).Key;
            m_Dict[key] = value;
        }
    }
    public override int Count {
        get {
            return m_Dict.Count;
        }
    }

    public override void Add(string aKey, JSONNode aItem) {
        // Null or empty keys get a fresh Guid string, so unnamed items sit side by side instead of
        // replacing each other.
        if(!string.IsNullOrEmpty(aKey)) {
            if(m_Dict.ContainsKey(aKey))
                m_Dict[aKey] = aItem;
            else
                m_Dict.Add(aKey, aItem);
        } else
            m_Dict.Add(Guid.NewGuid().ToString(), aItem);
    }

    public override JSONNode Remove(string aKey) {
        if(!m_Dict.ContainsKey(aKey))
            return null;
        JSONNode tmp = m_Dict[aKey];
        m_Dict.Remove(aKey);
        return tmp;
    }

    public override JSONNode Remove(int aIndex) {
        if(aIndex < 0 || aIndex >= m_Dict.Count)
            return null;
        var item = m_Dict.ElementAt(aIndex);
        m_Dict.Remove(item.Key);
        return item.Value;
    }

    public override JSONNode Remove(JSONNode aNode) {
        try {
            // Finds the first entry whose value equals aNode by ==. When none matches, First
            // throws and the catch returns null.
            var item = m_Dict.Where(k => k.Value == aNode).First();
            m_Dict.Remove(item.Key);
            return aNode;
        } catch {
            return null;
        }
    }

    public override IEnumerable<JSONNode> Childs {
        get {
            foreach(KeyValuePair<string, JSONNode> N in m_Dict)
                yield return N.Value;
        }
    }

    public IEnumerator GetEnumerator() {
        foreach(KeyValuePair<string, JSONNode> N in m_Dict)
            yield return N;
    }

    public override string ToString() {
        string tmp = "{";
        foreach(KeyValuePair<string, JSONNode> N in m_Dict) {
            // The buffer is just "{" before the first pair, so no separator goes before it. For
            // example, {"a":1 is already six characters.
            if(tmp.Length > 2)
                tmp += ", ";
            tmp += "\"" + JSONNode.Escape(N.Key) + "\":" + N.Value.ToString();
        }
        tmp += "}";
        return tmp;
    }

    public override string ToString(string aPrefix) {
        string tmp = "{ ";
        foreach(KeyValuePair<string, JSONNode> N in m_Dict) {
            if(tmp.Length > 3)
                tmp += ", ";
            tmp += "\n" + aPrefix + "   ";
            tmp += "\"" + JSONNode.Escape(N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ");
        }
        tmp += "\n" + aPrefix + "}";
        return tmp;
    }

    public override void Serialize(System.IO.BinaryWriter aWriter) {
        // The order is tag byte, four-byte count, then each length-prefixed key followed by its
        // node, and a reader must follow it.
        aWriter.Write((byte)JSONBinaryTag.Class);
        aWriter.Write(m_Dict.Count);
        foreach (string E in m_Dict.Keys) {
            aWriter.Write(E);
            m_Dict[E].Serialize(aWriter);
        }
    }
}

}
