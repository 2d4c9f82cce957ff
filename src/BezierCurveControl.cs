/*
 * Evaluates a cubic Bezier curve in Bernstein form, either per axis or for a 2D point built from
 * the two axis calls.
 */
using UnityEngine;

public static class BezierCurveControl {
    //x座標を取得
    public static float BezierCurveX(float x1, float x2, float x3, float x4, float t)
    {
        // The weights sum to one for any t. A t of 0 returns the first value and a t of 1 the
        // last, while t 0.5 weights the four values 1/8, 3/8, 3/8, 1/8. Values of t outside 0 to 1
        // are not clamped.
        return
            Mathf.Pow(1 - t, 3) * x1 +
            3f * Mathf.Pow(1 - t, 2) * t * x2 +
            3f * (1 - t) * Mathf.Pow(t, 2) * x3 +
            Mathf.Pow(t, 3) * x4;
    }


    //y座標を取得
    public static float BezierCurveY(float y1, float y2, float y3, float y4, float t)
    {
        return
            Mathf.Pow(1 - t, 3) * y1 +
            3f * Mathf.Pow(1 - t, 2) * t * y2 +
            3f * (1 - t) * Mathf.Pow(t, 2) * y3 +
            Mathf.Pow(t, 3) * y4;
    }

    //座標を取得
    public static Vector2 BezierCurve(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, float t)
    {
        return new Vector2
        {
            x = BezierCurveX(p1.x, p2.x, p3.x, p4.x, t),
            y = BezierCurveY(p1.y, p2.y, p3.y, p4.y, t)
        };
    }
}
