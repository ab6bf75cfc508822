/*
 * Holds a single URL string as a loadable data asset.
 */
using System;
using UnityEngine;

[Serializable]
public class JsonLoaderData : ScriptableObject {
	public string url;
}
