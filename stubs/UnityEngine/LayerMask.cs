// Stand-in for UnityEngine.LayerMask (engine not available here): Unity's built-in layers; a project layer gets the next free user slot (8..31) when first named.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
		};
		static int s_NextUser = 8;

		public static int NameToLayer(string layerName)
		{
			if (layerName == null) return -1;
			lock (s_Layers)
			{
				int layer;
				if (s_Layers.TryGetValue(layerName, out layer)) return layer;
				if (layerName.Length == 0 || s_NextUser > 31) return -1;
				s_Layers[layerName] = s_NextUser;
				return s_NextUser++;
			}
		}
	}
}
