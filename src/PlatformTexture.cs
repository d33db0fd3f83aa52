using System;
using UnityEngine;

/// <summary>
/// A pair of textures, phone art and desktop art; used as a texture it gives the one for the platform.
/// </summary>
[Serializable]
public class PlatformTexture {

	public Texture2D phone;
	public Texture2D desktop;
	
	public static implicit operator Texture2D(PlatformTexture t){
		bool onPhone = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		return onPhone ? t.phone : t.desktop;
	}
}
