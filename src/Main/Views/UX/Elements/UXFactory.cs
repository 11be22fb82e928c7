using StaRTS.Assets;
using StaRTS.Main.Views.Cameras;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Elements
{
	/// <summary>
	/// Loads a layout under a UX camera and wraps its objects, found by name, as UX elements;
	/// an object keeps one wrapper of each kind.
	/// </summary>
	public class UXFactory
	{
		protected UXCamera uxCamera;

		protected GameObject root;

		private Dictionary<GameObject, UXElement> elements = new Dictionary<GameObject, UXElement>();

		public UXFactory(UXCamera uxCamera)
		{
			this.uxCamera = uxCamera;
		}

		public void Load(string assetName)
		{
			Service.Get<AssetManager>().Load(assetName, new AssetSuccessDelegate(this.OnAssetLoaded), null, null);
		}

		protected virtual void OnAssetLoaded(object asset, object cookie)
		{
			this.root = (GameObject)asset;
			this.uxCamera.AttachToMainAnchor(this.root);
		}

		public bool IsLoaded()
		{
			return this.root != null;
		}

		/// <summary>
		/// The element of that name anywhere in the layout, or null, with an error logged, when the
		/// layout has none.
		/// </summary>
		public T GetElement<T>(string name) where T : UXElement
		{
			GameObject gameObject = UXFactory.Find(this.root, name);
			if (gameObject == null)
			{
				Service.Get<Logger>().ErrorFormat("No element {0} in {1}", new object[] { name, this.root.name });
				return null;
			}
			return this.Wrap<T>(gameObject);
		}

		internal T Wrap<T>(GameObject gameObject) where T : UXElement
		{
			UXElement element;
			if (this.elements.TryGetValue(gameObject, out element) && element is T)
			{
				return (T)element;
			}
			T made = (T)Activator.CreateInstance(typeof(T), new object[] { this.uxCamera, gameObject, this });
			this.elements[gameObject] = made;
			return made;
		}

		public void DestroyElement(UXElement element)
		{
			this.elements.Remove(element.Root);
			UnityEngine.Object.Destroy(element.Root);
		}

		/// <summary>
		/// Destroys the whole layout.
		/// </summary>
		public virtual void OnDestroyElement()
		{
			this.elements.Clear();
			UnityEngine.Object.Destroy(this.root);
			this.root = null;
		}

		internal static GameObject Find(GameObject parent, string name)
		{
			for (int i = 0; i < parent.transform.childCount; i++)
			{
				GameObject child = parent.transform.GetChild(i).gameObject;
				GameObject found = (child.name == name) ? child : UXFactory.Find(child, name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
