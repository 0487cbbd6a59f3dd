/// <summary>
/// Matching names differ by one in value, since AspectRatios lacks _5to4.
/// </summary>
public enum AspectRatioMode{
	_5to4,
	_4to3,
	_3to2,
	_16to10,
	_16to9,
}

public enum AspectRatios{
	_4to3,
	_3to2,
	_16to10,
	_16to9
}
