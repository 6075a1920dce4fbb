/*
 * Makes the four knight feet under this object rock back and forth forever, each foot swinging
 * between its starting rotation and a fixed Z angle.
 */
using UnityEngine;
using Holoville.HOTween;

public class Background : MonoBehaviour
{
	void Start()
	{
        // The paths are relative to this transform, so each child must exist under that exact name
        // or the GetComponent call has nothing to act on.
        Transform leftKnightLeftFoot = transform.Find("left_knight_feet/left foot").GetComponent<Transform>();
        Transform leftKnightRightFoot = transform.Find("left_knight_feet/right foot").GetComponent<Transform>();
        Transform rightKnightLeftFoot = transform.Find("right_knight_feet/left foot").GetComponent<Transform>();
        Transform rightKnightRightFoot = transform.Find("right_knight_feet/right foot").GetComponent<Transform>();

        // Each tween moves to an absolute Z rotation in 0.3 s and loops endlessly (-1).
        // YoyoInverse plays each return leg with inverted easing, and AutoKill(false) keeps the
        // tween alive.
        HOTween.To(
            leftKnightLeftFoot,
            0.3f,
            new TweenParms()
                .Prop("rotation", Quaternion.Euler(0, 0, 20))
                .Ease(EaseType.EaseOutSine)
                .Loops(-1, LoopType.YoyoInverse)
                .AutoKill(false)
        );

        HOTween.To(
            leftKnightRightFoot,
            0.3f,
            new TweenParms()
                .Prop("rotation", Quaternion.Euler(0, 0, -15))
                .Ease(EaseType.EaseOutSine)
                .Loops(-1, LoopType.YoyoInverse)
                .AutoKill(false)
        );

        HOTween.To(
            rightKnightLeftFoot,
            0.3f,
            new TweenParms()
                .Prop("rotation", Quaternion.Euler(0, 0, 20))
                .Ease(EaseType.EaseOutSine)
                .Loops(-1, LoopType.YoyoInverse)
                .AutoKill(false)
        );

        // This foot swings to -20 where the left knight's right foot swings to -15, so the two
        // knights do not move in exact mirror.
        HOTween.To(
            rightKnightRightFoot,
            0.3f,
            new TweenParms()
                .Prop("rotation", Quaternion.Euler(0, 0, -20))
                .Ease(EaseType.EaseOutSine)
                .Loops(-1, LoopType.YoyoInverse)
                .AutoKill(false)
        );
	}
}
