// Stands in for the SimpleJSON plug-in: a small working replacement; System.Text.Json parses underneath.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string pText)
		{
			try
			{
				using (JsonDocument lDocument = JsonDocument.Parse(pText))
				{
					return JSONNode.from(lDocument.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}

	public class JSONNode
	{
		enum Kind { Missing, Null, String, Raw, Object, Array }

		Kind kind;
		string value;
		Dictionary<string, JSONNode> fields;
		List<JSONNode> items;
		JSONNode parent;
		string parentKey;
		int parentIndex;

		internal static JSONNode from(JsonElement pElement)
		{
			JSONNode lNode = new JSONNode();
			switch (pElement.ValueKind)
			{
				case JsonValueKind.Object:
					lNode.kind = Kind.Object;
					lNode.fields = new Dictionary<string, JSONNode>();
					foreach (JsonProperty lProperty in pElement.EnumerateObject())
					{
						lNode.fields[lProperty.Name] = from(lProperty.Value);
					}
					break;
				case JsonValueKind.Array:
					lNode.kind = Kind.Array;
					lNode.items = pElement.EnumerateArray().Select(from).ToList();
					break;
				case JsonValueKind.String:
					lNode.kind = Kind.String;
					lNode.value = pElement.GetString();
					break;
				case JsonValueKind.Null:
					lNode.kind = Kind.Null;
					break;
				default:
					lNode.kind = Kind.Raw;
					lNode.value = pElement.GetRawText();
					break;
			}
			return lNode;
		}

		public JSONNode this[string pKey]
		{
			get
			{
				if (fields != null && fields.TryGetValue(pKey, out JSONNode lNode))
				{
					return lNode;
				}
				return new JSONNode { parent = this, parentKey = pKey };
			}
			set
			{
				if (kind != Kind.Object)
				{
					become(Kind.Object, null);
					fields = new Dictionary<string, JSONNode>();
				}
				fields[pKey] = value;
			}
		}

		public JSONNode this[int pIndex]
		{
			get
			{
				if (items != null && pIndex >= 0 && pIndex < items.Count)
				{
					return items[pIndex];
				}
				return new JSONNode { parent = this, parentIndex = pIndex };
			}
			set
			{
				if (kind != Kind.Array)
				{
					become(Kind.Array, null);
					items = new List<JSONNode>();
				}
				if (pIndex >= 0 && pIndex < items.Count)
				{
					items[pIndex] = value;
				}
				else
				{
					items.Add(value);
				}
			}
		}

		void become(Kind pKind, string pValue)
		{
			if (kind == Kind.Missing && parent is not null)
			{
				JSONNode lParent = parent;
				parent = null;
				if (parentKey != null)
				{
					lParent[parentKey] = this;
				}
				else
				{
					lParent[parentIndex] = this;
				}
			}
			kind = pKind;
			value = pValue;
			fields = null;
			items = null;
		}

		public string Value
		{
			// A JSON null reads as an empty string here, whereas real SimpleJSON's null node gives
			// the text null.
			get { return value ?? ""; }
			set { become(Kind.String, value); }
		}

		public int AsInt
		{
			get { return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double lValue) ? (int)lValue : 0; }
			set { become(Kind.Raw, value.ToString(CultureInfo.InvariantCulture)); }
		}

		public bool AsBool
		{
			// Text such as yes or 1 reads false here, whereas real SimpleJSON reads any non-empty
			// text that is not a bool as true.
			get { return bool.TryParse(value, out bool lValue) && lValue; }
			set { become(Kind.Raw, value ? "true" : "false"); }
		}

		public override string ToString()
		{
			switch (kind)
			{
				case Kind.Object: return "{" + string.Join(",", fields.Select(pField => JsonSerializer.Serialize(pField.Key) + ":" + pField.Value.ToString())) + "}";
				case Kind.Array: return "[" + string.Join(",", items) + "]";
				case Kind.String: return JsonSerializer.Serialize(value);
				case Kind.Raw: return value;
				default: return "null";
			}
		}

		public static implicit operator JSONNode(string pValue)
		{
			return new JSONNode { kind = pValue == null ? Kind.Null : Kind.String, value = pValue };
		}

		public static implicit operator string(JSONNode pNode)
		{
			return ReferenceEquals(pNode, null) ? null : pNode.value;
		}

		public static bool operator ==(JSONNode pNode, object pOther)
		{
			bool lNull = ReferenceEquals(pNode, null) || pNode.kind == Kind.Missing || pNode.kind == Kind.Null;
			if (pOther == null)
			{
				return lNull;
			}
			if (pOther is string lText)
			{
				return !lNull && pNode.Value == lText;
			}
			return ReferenceEquals(pNode, pOther);
		}

		public static bool operator !=(JSONNode pNode, object pOther)
		{
			return !(pNode == pOther);
		}

		public override bool Equals(object pOther)
		{
			return this == pOther;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
