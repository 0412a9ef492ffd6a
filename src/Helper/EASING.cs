namespace Helper
{
	/// <summary>
	/// Curves for Easer.getCurrent. LINEAR, and any value it does not switch on, is linear.
	/// </summary>
	public enum EASING
	{
		LINEAR,
		CUBIC,
		CUBICIN,
		CUBICOUT,
		QUINT,
		QUINTIN,
		QUINTOUT,
		ELASTICOUT,
		BOUNCEOUT
	}
}
