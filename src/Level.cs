/// <summary>
/// Lane positions and axis indices, each counting up from zero.
/// </summary>
public enum LanePosition : int
{
  Center = 0,
  Bottom,
  Upper,
}
public enum XYZ : int
{
	x = 0,
	y,
	z,
}
