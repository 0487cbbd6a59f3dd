/// <summary>
/// Lists app store markets, GooglePlay as zero and AmazonAppstore as one.
/// </summary>
public enum UniRateMarketType
{
	GooglePlay,
	AmazonAppstore,
}
