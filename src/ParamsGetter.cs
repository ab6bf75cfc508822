using UnityEngine;

/// <summary>
/// Device parameters read from the platform.
/// </summary>
public class ParamsGetter {

	/// <summary>
	/// The largest texture size the device supports.
	/// </summary>
	public static int maxTextureSize {
		get { return SystemInfo.maxTextureSize; }
	}
}
