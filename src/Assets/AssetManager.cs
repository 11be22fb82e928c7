using StaRTS.Main.Bootstrap;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;
using System.Collections;
using UnityEngine;

namespace StaRTS.Assets
{
	/// <summary>
	/// Loads assets by name from the resources. A load finishes on a later frame, as asset
	/// loading does in the engine, so a caller's constructor has run before its callback.
	/// </summary>
	public class AssetManager
	{
		public AssetManager()
		{
			Service.Set<AssetManager>(this);
		}

		public void Load(string assetName, AssetSuccessDelegate onSuccess, AssetFailureDelegate onFailure, object cookie)
		{
			Service.Get<Engine>().StartCoroutine(this.LoadAsync(assetName, onSuccess, onFailure, cookie));
		}

		private IEnumerator LoadAsync(string assetName, AssetSuccessDelegate onSuccess, AssetFailureDelegate onFailure, object cookie)
		{
			yield return null;
			GameObject asset = Resources.Load<GameObject>(assetName);
			if (asset == null)
			{
				Service.Get<Logger>().Error("Asset not found: " + assetName);
				if (onFailure != null)
				{
					onFailure(cookie);
				}
			}
			else if (onSuccess != null)
			{
				onSuccess(asset, cookie);
			}
		}
	}
}
