/// <summary>
/// Each kind holds a distinct power-of-two value, starting at one rather than zero.
/// </summary>
public enum YieldInstructionType : int
{
	Null           = 1,
	FixedUpdate    = 2,
	Update         = 4,
	LateUpdate     = 8,
}
