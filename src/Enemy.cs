/// <summary>
/// Robot state enums for action, meta action and movement, each starting at zero.
/// </summary>
public enum RobotAction : int
{
  WaitForPlayer = 0,
  Ready,
  Damaged,
  PrepareAttack,
  MissileAttack,
  SwordAttack,
  /// <summary>
  /// None is last here, value six, not zero.
  /// </summary>
  None,
}
public enum RobotMetaAction : int
{
	None = 0,
	SpeedUpToPlayer,
	SpeedUpToSlice,
	SpeedUpToMissile,
	SmashIntoLane,
	SwordDownOnLane,
	RetreatBehindWall,
	LaunchMissile,
	VariateSpeed,
	SlowDownToStop,
	SlowDownOnHit,
	MoveBackToPlayer,
	Stop
}
public enum RobotMovement : int
{
	Steady = 0,
	SpeedDown,
	SpeedUp,
	Stop
}
