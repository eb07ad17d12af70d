/// <summary>
/// What a demo checkpoint shows besides the car inputs.
/// </summary>
public enum DemoActionType
{
	Normal,
	Line3D,
	Line3DGlobal,
	Angle
}

public enum StepType
{
	Normal,
	GearChange,
	Action,
	Show2DLine,
	ActionAnd2DLine
}
