/// <summary>
/// Int-backed character state enums for actions, meta purposes, movement, names and tricks, each
/// counting from zero except the trick bits.
/// </summary>
public enum CharacterAction : int
{
	Ready = 0,
	Jumping,
	DoubleJumping,
	Ducking,
	Falling,
	Landing,
	Dead,
	Respawning,
	Grinding,
	MovingAlongPath,
	CharacterFloat,
}


public enum CharacterMetaPurpose : int
{
	None = 0,
	ChangingSuperState,
	DoingSuperAttack,
	HitWallLeft,
	HitWallRight,
	FallingDownLeft,
	FallingDownRight,
	Buffed,
	Debuff,
	SpeedBeingPushedBack,
	PushingSpeedBack,
	DiedMovingForwards,
	DiedMovingBackwards
}
public enum CharacterMovement : int
{
    Idle = 0,
    GlideForwards,
    GlideBackwards,
}
public enum CharacterNames : int
{
    Aquila = 0,
    Axel,
    Colton,
    Trixie,
}
[System.Flags]
public enum CharacterTrick : int
{
    /// <summary>
    /// NoTrick is a bit value, not zero, so a default CharacterTrick matches no named member.
    /// </summary>
    NoTrick = 1,
    UpTrick = 2,
    DownTrick = 4,
    LeftTrick = 8,
    RightTrick = 16,
}
