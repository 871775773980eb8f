/*
 * Answers name lookups for a virtual good from a serialized list of local entries; the first entry
 * whose name matches wins.
 */
using UnityEngine;
using System.Collections.Generic;
using VirtualGoodsFramework;

public class VirtualGoodLocal : VirtualGood
{
	public List<VirtualGoodsFramework.LocalResource> resources;
	
	public override bool ResourceExists(string name)
	{
		foreach (VirtualGoodsFramework.LocalResource resource in resources) {
			if (resource.name == name && resource.resourcePath.Length > 0)
				return true;
		}
		
		return false;
	}
	
	public override object GetResourceByName(string name)
	{
		foreach (VirtualGoodsFramework.LocalResource resource in resources) {
			if (resource.name == name) {
				// Loading on each lookup reparses data types but reuses an already loaded asset.
				resource.Load();
				return resource.Resource;
			}
		}
		Debug.LogWarning("unable to find local resource by name: " + name);
		return null;
	}
}
