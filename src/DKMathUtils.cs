using UnityEngine;

public static class DKMathUtils
{
    /// <summary>
    /// Converts a value in the source range to a value in the requested destination range.
    /// </summary>
    public static float TransformToRange(float x, float sourceMin, float sourceMax, float destMin, float destMax)
    {
        // No clamping, so inputs outside the source range extrapolate. Example: 5 in 0..10 mapped
        // to 100..200 gives 150. Equal source bounds divide by zero.
        return (x - sourceMin) / (sourceMax - sourceMin) * (destMax - destMin) + destMin;
    }

    /// <summary>
    /// Converts a value to the normalized range [0..1]
    /// </summary>
    public static float TransformToNormalRange(float x, float sourceMin, float sourceMax)
    {
        return (x - sourceMin) / (sourceMax - sourceMin);
    }

    /// <summary>
    /// Converts a value from the normalized range [0..1]
    /// </summary>
    public static float TransformFromNormalRange(float x, float destMin, float destMax)
    {
        return x * (destMax - destMin) + destMin;
    }

    /// <summary>
    /// Normalize angle into range [0..360]
    /// </summary>
    public static float NormalizeAngleDeg(float angle)
    {
        // Example: -30 becomes 330 and 725 becomes 5. Each pass moves one full turn, so work grows
        // with the magnitude.
        while (angle < 0.0f)
            angle += 360.0f;
        while (angle >= 360.0f)
            angle -= 360.0f;
        return angle;
    }

    /// <summary>
    ///  Normalize angle into range [-PI..PI)
    /// </summary>
    public static float NormalizeAngleRad(float angle)
    {
        // Negative inputs are lifted first, then anything at or above PI drops by one turn, so 4
        // becomes about -2.28.
        while (angle < 0.0f)
            angle += 2.0f * Mathf.PI;
        while (angle >= Mathf.PI)
            angle -= 2.0f * Mathf.PI;
        return angle;
    }

    /// <summary>
    /// Compute smallest distance between two angles in range[0..360]
    /// </summary>
    public static float AnglesDistanceDeg(float a, float b)
    {
        a = NormalizeAngleDeg(a);
        b = NormalizeAngleDeg(b);
        // Both inputs lie within one turn, so the difference is under 360. Folding past 180 takes
        // the shorter way round, e.g. 350 and 10 give 20.
        float angle1 = Mathf.Abs(a - b);
        if (angle1 > 180.0f)
            angle1 = 360.0f - angle1;
        return angle1;
    }

    /// <summary>
    /// Compute smallest distance between two angles in range[0..PI]
    /// </summary>
    public static float AnglesDistanceRad(float a, float b)
    {
        a = NormalizeAngleRad(a);
        b = NormalizeAngleRad(b);
        float angle1 = Mathf.Abs(a - b);
        if (angle1 > Mathf.PI)
            angle1 = 2.0f * Mathf.PI - angle1;
        return angle1;
    }

    /// <summary>
    /// Test if angle is in range [minAngle..maxAngle]
    /// </summary>
    public static bool AngleInRangeDeg(float angle, float minAngle, float maxAngle)
    {
        angle = NormalizeAngleDeg(angle);
        minAngle = NormalizeAngleDeg(minAngle);
        maxAngle = NormalizeAngleDeg(maxAngle);
        // Only the shorter arc between the bounds counts, whichever order they come in. Example:
        // 10 in 350..30 gives range 40 and distances 20 and 20, so true.
        float range = AnglesDistanceDeg(minAngle, maxAngle);
        return AnglesDistanceDeg(angle, minAngle) <= range && AnglesDistanceDeg(angle, maxAngle) <= range;
    }

    /// <summary>
    /// Test if angle is in range [minAngle..maxAngle]
    /// </summary>
    public static bool AngleInRangeRad(float angle, float minAngle, float maxAngle)
    {
        angle = NormalizeAngleRad(angle);
        minAngle = NormalizeAngleRad(minAngle);
        maxAngle = NormalizeAngleRad(maxAngle);
        float range = AnglesDistanceRad(minAngle, maxAngle);
        return AnglesDistanceRad(angle, minAngle) <= range && AnglesDistanceRad(angle, maxAngle) <= range;
    }
}
