// Stand-in for the SimpleJSON base that UTNotifications' JSONClass (src) extends: JSONNode with a small parser, value and array nodes, JSONLazyCreator and JSONBinaryTag.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UTNotifications
{
	public enum JSONBinaryTag { Array = 1, Class = 2, Value = 3 }

	public class JSONNode
	{
		public virtual JSONNode this[string aKey] { get { return null; } set { } }
		public virtual JSONNode this[int aIndex] { get { return null; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual string Value { get { return ""; } set { } }
		public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
		public virtual void Add(string aKey, JSONNode aItem) { }
		public virtual JSONNode Remove(string aKey) { return null; }
		public virtual JSONNode Remove(int aIndex) { return null; }
		public virtual JSONNode Remove(JSONNode aNode) { return aNode; }
		public override string ToString() { return Value; }
		public virtual string ToString(string aPrefix) { return ToString(); }
		public virtual void Serialize(BinaryWriter aWriter) { }

		// As in SimpleJSON, a lazy creator (a missing key) equals null.
		public static bool operator ==(JSONNode a, object b) { return ReferenceEquals(a, b) || (b == null && a is JSONLazyCreator); }
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		const string Plain = "\\\"\n\r\t\b\f", Escaped = "\\\"nrtbf";

		public static string Escape(string aText)
		{
			var sb = new StringBuilder();
			foreach (char c in aText)
			{
				int k = Plain.IndexOf(c);
				if (k >= 0) sb.Append('\\').Append(Escaped[k]); else sb.Append(c);
			}
			return sb.ToString();
		}

		public static JSONNode Parse(string aJSON)
		{
			int i = 0;
			return ParseValue(aJSON, ref i);
		}

		static void SkipSpace(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

		static JSONNode ParseValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			char c = s[i];
			if (c == '"') return new JSONData(ParseString(s, ref i), true);
			if (c != '{' && c != '[')
			{
				int start = i;
				while (i < s.Length && ",}]".IndexOf(s[i]) < 0 && !char.IsWhiteSpace(s[i])) i++;
				return new JSONData(s.Substring(start, i - start), false);
			}
			// Objects are the game's JSONClass, which lives in the game's assembly.
			JSONNode node = c == '{' ? (JSONNode)Activator.CreateInstance(Type.GetType("UTNotifications.JSONClass, Game")) : new JSONArray();
			for (i++, SkipSpace(s, ref i); s[i] != (c == '{' ? '}' : ']'); SkipSpace(s, ref i))
			{
				string key = null;
				if (c == '{')
				{
					key = ParseString(s, ref i);
					SkipSpace(s, ref i);
					i++;
				}
				node.Add(key, ParseValue(s, ref i));
				SkipSpace(s, ref i);
				if (s[i] == ',') i++;
			}
			i++;
			return node;
		}

		static string ParseString(string s, ref int i)
		{
			var sb = new StringBuilder();
			for (i++; s[i] != '"'; i++)
			{
				char c = s[i];
				if (c == '\\')
				{
					c = s[++i];
					if (c == 'u')
					{
						c = (char)Convert.ToInt32(s.Substring(i + 1, 4), 16);
						i += 4;
					}
					else if (Escaped.IndexOf(c) >= 0)
						c = Plain[Escaped.IndexOf(c)];
				}
				sb.Append(c);
			}
			i++;
			return sb.ToString();
		}
	}

	// A string, number, true, false or null: quoted says whether it was a string.
	class JSONData : JSONNode
	{
		string value;
		readonly bool quoted;
		public JSONData(string value, bool quoted) { this.value = value; this.quoted = quoted; }
		public override string Value { get { return value; } set { this.value = value; } }
		public override string ToString() { return quoted ? "\"" + Escape(value) + "\"" : value; }

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Value);
			aWriter.Write(value);
		}
	}

	class JSONArray : JSONNode
	{
		readonly List<JSONNode> list = new List<JSONNode>();
		public override JSONNode this[int aIndex] { get { return list[aIndex]; } set { list[aIndex] = value; } }
		public override int Count { get { return list.Count; } }
		public override IEnumerable<JSONNode> Childs { get { return list; } }
		public override void Add(string aKey, JSONNode aItem) { list.Add(aItem); }
		public override string ToString() { return "[" + string.Join(", ", list) + "]"; }

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Array);
			aWriter.Write(list.Count);
			foreach (JSONNode n in list) n.Serialize(aWriter);
		}
	}

	// Stands for a key that an object does not hold; setting its value adds the key.
	public class JSONLazyCreator : JSONNode
	{
		readonly JSONNode node;
		readonly string key;
		public JSONLazyCreator(JSONNode aNode, string aKey) { node = aNode; key = aKey; }
		public override string Value { get { return ""; } set { node[key] = new JSONData(value, true); } }
	}
}
