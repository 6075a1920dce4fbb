/*
 * Moves a spinning, pulsing sun along a circular arc around the world origin as a survival level's
 * time runs out. If the current level has no SurvivalBasedLevel, the sun stays at its start
 * position.
 */
using Holoville.HOTween;
using UnityEngine;

public class Sun : MonoBehaviour
{
    float movementRadius;
    float angle;
    float initialAngle;
    SurvivalBasedLevel survivalLevelComponent;

    void Start()
    {
        var viewportTopLeft = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0.5f, 0));
        // The radius is 80% of the distance from the origin to the left-middle viewport point, and
        // the start angle is that point's direction.
        this.movementRadius = viewportTopLeft.magnitude * 0.8f;
        this.initialAngle = this.angle = Mathf.Atan2(viewportTopLeft.y, viewportTopLeft.x);
        transform.position = new Vector3(this.movementRadius * Mathf.Cos(this.angle), this.movementRadius * Mathf.Sin(this.angle), 0f);

        // A relative -360° every 12 s with Incremental loops gives a continuous spin.
        HOTween.To(
            transform,
            12,
            new TweenParms()
                .Prop("rotation", new Vector3(0, 0, -360), true)
                .Loops(-1, LoopType.Incremental)
        );

        HOTween.To(
            transform,
            2.0f,
            new TweenParms()
                .Prop("localScale", new Vector3(0.1f, 0.1f, 0), true)
                .Loops(-1, LoopType.Yoyo)
        );

        this.survivalLevelComponent = LevelManager.current.gameObject.GetComponent<SurvivalBasedLevel>();
    }

    void Update()
    {
        if (this.survivalLevelComponent != null)
        {
            float timeMultiplier = 1f - survivalLevelComponent.TimeLeft / survivalLevelComponent.TotalTime;
            // The angle runs linearly from initialAngle when the full time remains to π −
            // initialAngle when none is left. For example, a start angle of π reaches π/2 halfway
            // and ends at 0.
            this.angle = initialAngle - (2f * initialAngle - Mathf.PI) * timeMultiplier;
            transform.position = new Vector3(this.movementRadius * Mathf.Cos(this.angle), this.movementRadius * Mathf.Sin(this.angle), 0f);
        }
    }
}
