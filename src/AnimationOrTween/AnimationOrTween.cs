namespace AnimationOrTween
{
	public enum Trigger
	{
		/// <summary>
		/// The animation will play when something is clicked.
		/// </summary>

		OnClick,

		/// <summary>
		/// The animation will play when the mouse hovers over something.
		/// </summary>

		OnHover,

		/// <summary>
		/// The animation will play when the mouse is pressed over something.
		/// </summary>

		OnPress,
	}

	/// <summary>
	/// The sign gives the play direction, with zero meaning toggle from the current direction.
	/// </summary>
	public enum Direction
	{
		/// <summary>
		/// Animation will play in reverse direction.
		/// </summary>

		Reverse = -1,

		/// <summary>
		/// Animation will toggle between forward and reverse based on the current direction.
		/// </summary>

		Toggle = 0,

		/// <summary>
		/// Animation will play forward.
		/// </summary>

		Forward = 1,
	}

	public enum EnableCondition
	{
		/// <summary>
		/// Do not do anything.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable the game object that triggers the animation.
		/// </summary>

		EnableThenPlay = 1,
	}

	/// <summary>
	/// Values match Direction, so DisableAfterForward equals Forward and DisableAfterReverse equals
	/// Reverse.
	/// </summary>
	public enum DisableCondition
	{
		/// <summary>
		/// Disable the object once the animation finishes.
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Do not disable the object when the animation finishes.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the object when the animation finishes playing forward.
		/// </summary>

		DisableAfterForward = 1,
	}
}
