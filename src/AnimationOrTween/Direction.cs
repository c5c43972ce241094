/*
 * Play directions for an animation or tween: Reverse is -1, Toggle 0, Forward 1.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
