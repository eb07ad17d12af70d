// Stand-in for the XQPlugins interstitial ad service: not rebuilt, it logs that an ad was asked for.
using UnityEngine;

namespace XQPlugins {
	public class XQInsert {
		public static readonly XQInsert instance = new XQInsert();

		public void showAD() { Debug.Log("XQInsert.showAD"); }
	}
}
