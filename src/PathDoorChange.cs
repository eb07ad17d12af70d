/*
 * Advances a shared scroll offset, offsetX, by offsetShiftY per second while the static IsEnable
 * flag is set, and subtracts 1 once it passes 1 (1.02 becomes 0.02). Because both are static,
 * every active instance adds its step to the same value.
 */
using UnityEngine;

public class PathDoorChange : MonoBehaviour {

	public Material over01;
	public float offsetShiftY = 0.1f;

	public static float offsetX = 0.0f;		//静态变量，控制流光方向和流光偏移量

	private static bool isEnable = true;

	public static Color enableColor = new Color (0F, 1.0F, 0.16F);
	public static Color disenableColor = new Color (0.89F, 0.286F, 0F);
	public static bool IsEnable{
		get{ 
			return isEnable;
		}
		set{
			isEnable = value;
		}
	}

	/// <summary>
	/// 实现单个流光方向叠加
	/// </summary>
	void Update () {
		if (IsEnable) {
			offsetX += offsetShiftY * Time.deltaTime;
			if (offsetX> 1.0f) {		//通过这种方式可使得流光的方向始终保持不变
				offsetX--;
			}
		}
	}

	public void SetTextureOffset(float offset)
	{
	}
}
