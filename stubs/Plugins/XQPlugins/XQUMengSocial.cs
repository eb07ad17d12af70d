// Stand-in for the XQPlugins social-share service (UMeng share): not rebuilt, it logs what it was asked to share.
using UnityEngine;

namespace XQPlugins {
	public class XQUMengSocial {
		public static readonly XQUMengSocial instance = new XQUMengSocial();

		public void openShare(string text, bool option) { Debug.Log("XQUMengSocial.openShare: " + text + " (" + option + ")"); }
	}
}
