/// <summary>
/// Car inputs and step settings of one demo checkpoint (copied from its ParkingDemoAction).
/// </summary>
public class CarData
{
	public AutoMaticState nGear = AutoMaticState.Length;
	public float nBrake;
	public float nWheel;
	public float nPower;
	public bool nExplain;
	public DemoActionType nActionType;
	public float n3DLineDis;
	public bool n3DLineBack;
	public float n3DLineAngleNum;
	public bool n2DLine;
}
