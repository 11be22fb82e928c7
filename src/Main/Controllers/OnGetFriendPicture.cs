/*
 * Callback type receiving a loaded Texture2D plus an opaque cookie object.
 */
using UnityEngine;

namespace StaRTS.Main.Controllers
{
	public delegate void OnGetFriendPicture(Texture2D image, object cookie);
}
