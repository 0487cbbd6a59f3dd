/// <summary>
/// Int-backed enumeration with one member, whose value is zero.
/// </summary>
public enum Cleaner : int {
	___________
}
