using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Play direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward carry opposite signs, with 0 for neither, matching DisableCondition.
		/// </summary>
		Reverse = -1,
		Toggle	= 0,
		Forward = 1,
	}

	/// <summary>
	/// What gets disabled when the tween is finished playing.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable		= 0,
		DisableAfterForward	= 1,
	}

	/// <summary>
	/// The object needs to be enabled before it can be tweened.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing			= 0,
		EnableThenPlay		= 1,
	}

	/// <summary>
	/// Events are usually triggered with collider interaction events.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// These members have no explicit values, so inserting one shifts the number of every later
		/// member.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
