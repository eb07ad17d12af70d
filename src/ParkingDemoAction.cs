/*
 * Settings for one demo node, read by DemoManager.StopForExplain: m_ActionType picks the overlay,
 * and m_3DLineDis and m_3DLineBack shape the distance line.
 */
using UnityEngine;


/*
 * 演示动作节点
 */
public class ParkingDemoAction : MonoBehaviour
{
	public float m_Wheel;
	public float m_Power;
	public float m_Brake;
	public AutoMaticState m_Gear = AutoMaticState.Length;
	public DemoActionType m_ActionType;
	public float m_3DLineDis;
	public bool m_3DLineBack;
	public float m_3DLineAngleNum;
	public bool m_2DLine;
	public bool m_Explain;
}
