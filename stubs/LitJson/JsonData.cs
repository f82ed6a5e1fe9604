// Stands in for LitJson's JsonData: one JSON value (object, array, string, int, long, double or bool), as the game reads it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace LitJson
{
	// An object keeps its keys in the order they came; a JSON null is kept as a C# null, never as a JsonData.
	public class JsonData : IDictionary, IList
	{
		object value;          // string, int, long, double or bool for a scalar
		List<JsonData> array;  // when an array
		Dictionary<string, JsonData> members;  // when an object
		List<string> keys;     // the object's keys in order

		internal JsonData()
		{
		}

		/// <summary>
		/// The constructors here are internal, unlike LitJson, whose JsonData has public
		/// constructors taking a bool, int, long, double or string, so only code in this assembly
		/// can build a value.
		/// </summary>
		internal JsonData(object scalar)
		{
			value = scalar;
		}

		internal static JsonData NewArray()
		{
			JsonData data = new JsonData();
			data.array = new List<JsonData>();
			return data;
		}

		internal static JsonData NewObject()
		{
			JsonData data = new JsonData();
			data.members = new Dictionary<string, JsonData>();
			data.keys = new List<string>();
			return data;
		}

		public bool IsObject
		{
			get { return members != null; }
		}

		public int Count
		{
			get
			{
				if (array != null)
				{
					return array.Count;
				}
				return Members.Count;
			}
		}

		// A missing key throws KeyNotFoundException, as a dictionary does.
		public JsonData this[string key]
		{
			get { return Members[key]; }
			set { Set(key, value); }
		}

		public JsonData this[int index]
		{
			get
			{
				if (members != null)
				{
					return members[keys[index]];
				}
				return Array[index];
			}
			set
			{
				if (members != null)
				{
					members[keys[index]] = value;
				}
				else
				{
					Array[index] = value;
				}
			}
		}

		Dictionary<string, JsonData> Members
		{
			get
			{
				if (members == null)
				{
					throw new InvalidOperationException("Instance of JsonData is not a dictionary");
				}
				return members;
			}
		}

		List<JsonData> Array
		{
			get
			{
				if (array == null)
				{
					throw new InvalidOperationException("Instance of JsonData is not a list");
				}
				return array;
			}
		}

		internal void Set(string key, JsonData item)
		{
			if (!Members.ContainsKey(key))
			{
				keys.Add(key);
			}
			members[key] = item;
		}

		internal void Append(JsonData item)
		{
			Array.Add(item);
		}

		// A scalar gives its plain value ("abc", 12, 1.5, True); an array or object gives its kind, as LitJson does.
		public override string ToString()
		{
			if (array != null)
			{
				return "JsonData array";
			}
			if (members != null)
			{
				return "JsonData object";
			}
			if (value is double)
			{
				// A double is written with the invariant culture, unlike LitJson, whose ToString
				// uses the current culture, so 1.5 stays "1.5" where a comma is the decimal mark.
				return ((double)value).ToString(CultureInfo.InvariantCulture);
			}
			return value.ToString();
		}

		internal void WriteTo(StringBuilder builder)
		{
			if (array != null)
			{
				builder.Append('[');
				for (int i = 0; i < array.Count; i++)
				{
					if (i > 0)
					{
						builder.Append(',');
					}
					JsonMapper.Write(builder, array[i]);
				}
				builder.Append(']');
			}
			else if (members != null)
			{
				builder.Append('{');
				for (int i = 0; i < keys.Count; i++)
				{
					if (i > 0)
					{
						builder.Append(',');
					}
					JsonMapper.Write(builder, keys[i]);
					builder.Append(':');
					JsonMapper.Write(builder, members[keys[i]]);
				}
				builder.Append('}');
			}
			else
			{
				JsonMapper.Write(builder, value);
			}
		}

		// The game casts a JsonData to IDictionary (keys, Contains, values by key) and to IList (foreach over an array).
		ICollection IDictionary.Keys
		{
			get
			{
				if (members == null)
				{
					throw new InvalidOperationException("Instance of JsonData is not a dictionary");
				}
				return new List<string>(keys);
			}
		}

		ICollection IDictionary.Values
		{
			get
			{
				List<JsonData> values = new List<JsonData>();
				foreach (string key in ((IDictionary)this).Keys)
				{
					values.Add(members[key]);
				}
				return values;
			}
		}

		object IDictionary.this[object key]
		{
			get { return Members[(string)key]; }
			// The value is cast to JsonData, so a plain int or string throws InvalidCastException
			// here; LitJson wraps such a value in a new JsonData first.
			set { Set((string)key, (JsonData)value); }
		}

		bool IDictionary.Contains(object key)
		{
			return key is string && Members.ContainsKey((string)key);
		}

		void IDictionary.Add(object key, object item)
		{
			if (Members.ContainsKey((string)key))
			{
				throw new ArgumentException("An element with the same key already exists");
			}
			Set((string)key, (JsonData)item);
		}

		void IDictionary.Remove(object key)
		{
			if (Members.Remove((string)key))
			{
				keys.Remove((string)key);
			}
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return new EntryEnumerator(Entries());
		}

		List<DictionaryEntry> Entries()
		{
			List<DictionaryEntry> entries = new List<DictionaryEntry>();
			foreach (string key in keys)
			{
				entries.Add(new DictionaryEntry(key, members[key]));
			}
			return entries;
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (JsonData)value; }
		}

		int IList.Add(object item)
		{
			// As with the dictionary setter, LitJson would wrap an item that is not a JsonData,
			// while this cast throws.
			Append((JsonData)item);
			return array.Count - 1;
		}

		bool IList.Contains(object item)
		{
			return Array.Contains((JsonData)item);
		}

		int IList.IndexOf(object item)
		{
			return Array.IndexOf((JsonData)item);
		}

		void IList.Insert(int index, object item)
		{
			Array.Insert(index, (JsonData)item);
		}

		void IList.Remove(object item)
		{
			Array.Remove((JsonData)item);
		}

		void IList.RemoveAt(int index)
		{
			Array.RemoveAt(index);
		}

		void IList.Clear()
		{
			Array.Clear();
		}

		void IDictionary.Clear()
		{
			Members.Clear();
			keys.Clear();
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		bool IDictionary.IsFixedSize
		{
			get { return false; }
		}

		bool IDictionary.IsReadOnly
		{
			get { return false; }
		}

		int ICollection.Count
		{
			get { return Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		void ICollection.CopyTo(System.Array target, int index)
		{
			if (array != null)
			{
				((ICollection)array).CopyTo(target, index);
			}
			else
			{
				((ICollection)Entries()).CopyTo(target, index);
			}
		}

		// An array gives its items; an object its DictionaryEntry pairs.
		IEnumerator IEnumerable.GetEnumerator()
		{
			if (array != null)
			{
				return array.GetEnumerator();
			}
			return new EntryEnumerator(Entries());
		}

		class EntryEnumerator : IDictionaryEnumerator
		{
			readonly List<DictionaryEntry> entries;
			int position = -1;

			public EntryEnumerator(List<DictionaryEntry> entries)
			{
				this.entries = entries;
			}

			public DictionaryEntry Entry
			{
				get { return entries[position]; }
			}

			public object Key
			{
				get { return Entry.Key; }
			}

			public object Value
			{
				get { return Entry.Value; }
			}

			public object Current
			{
				get { return Entry; }
			}

			public bool MoveNext()
			{
				position++;
				return position < entries.Count;
			}

			public void Reset()
			{
				position = -1;
			}
		}
	}
}
