/*
 * Holds one named entry whose path string is read by its type: kept as text, parsed as an integer,
 * parsed as a localization tag, or loaded as a Unity asset from Resources. Load must run before
 * Resource returns anything but null.
 */
using UnityEngine;

namespace VirtualGoodsFramework
{
	[System.Serializable]
	public class LocalResource
	{
		public enum ResourceType
		{
			Object = 0,		// default Object
			Prefab,
            Texture2D,
			Material,
			StringData,
			IntegerData,
			LocalizedTag,
			BundlePrefab,
		}
    	public string name;
    	public string resourcePath;
		public ResourceType resourceType = ResourceType.Prefab;
		
		object resource;
		public object Resource { get { return resource; } }
		
		public void Load()
		{
			switch(resourceType)
			{
				case ResourceType.StringData:
					resource = resourcePath;
					break;
				case ResourceType.IntegerData:
					// Text like "42" becomes 42; non-numeric text throws a FormatException.
					resource = System.Convert.ToInt32(resourcePath);
					break;
				case ResourceType.LocalizedTag:
					int tag = System.Convert.ToInt32(resourcePath);
					resource = LocalizationManager.instance.Get(tag);
					break;
				default:
					// Attempt to load this resource if it isn't already resident
					if (resource == null && resourcePath.Length > 0)
						resource = Resources.Load(resourcePath);
					break;
			}
		}
    }
}
