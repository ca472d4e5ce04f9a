// Stand-in for the KGF (Kolmich Game Framework) pieces the game uses: KGFUtility helpers, KGFObject, KGFMessageList and the empty KGFUtils namespaces.
using System.Collections.Generic;
using UnityEngine;

namespace KGFUtils { internal class Unused { } }
namespace KGFUtils.Settings { internal class Unused { } }
namespace KGFUtils.Connection { internal class Unused { } }

public static class KGFUtility
{
	public static void SetLayerRecursively(GameObject go, int layer)
	{
		go.layer = layer;
		for (int i = 0; i < go.transform.childCount; i++)
			SetLayerRecursively(go.transform.GetChild(i).gameObject, layer);
	}

	public static string JoinToString<T>(IEnumerable<T> items, string separator) { return string.Join(separator, items); }
}

public class KGFObject : MonoBehaviour { }

public class KGFMessageList { }
