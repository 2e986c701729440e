using UnityEngine;

public static class CameraTools {

    /// <summary>
    /// Keeps a view of half-width Screen.width / 100 inside minX..maxX. If the range is narrower
    /// than the view, the view is centred on the range. Example: at width 1920 the half-width is
    /// 19.2; with bounds 0..100, x = 5 becomes 19.2 and x = 90 becomes 80.8. With bounds 0..30 the
    /// result is 15.
    /// </summary>
    public static float ApplyCameraLimitsHorizontal (float cameraX, float minX, float maxX) {
        // xLimit widens both bounds outward; at 0 the bounds are used exactly as given.
        var xLimit = 0;
        var yLimit = 0;

        // The half-width comes from the screen's pixel width, not from the camera's orthographic
        // size.
        var  OrthographicHalfWidth = Screen.width / 100f;
        var lerpValue = 1f;

        var topLeft = (cameraX) - OrthographicHalfWidth * lerpValue;
        var topRight = (cameraX) + OrthographicHalfWidth * lerpValue;

        // Figure out how much each edge is off (if at all)
        var leftDiff = (minX - xLimit) - (topLeft);
        var rightDiff = (topRight) - (maxX + xLimit);

        // If the left side is offscreen
        if (leftDiff > 0) {
            // If the right side is also offscreen
            if (rightDiff > 0) {
                cameraX = Mathf.Lerp (
                    minX - xLimit + OrthographicHalfWidth * lerpValue,
                    maxX + xLimit - OrthographicHalfWidth * lerpValue,
                    0.5f);
            } else {
                // Left is offscreen but right is within bounds
                cameraX = minX - xLimit + OrthographicHalfWidth * lerpValue;
                // After snapping to the left edge, the view may now cross the right edge. In that
                // case the bounds are narrower than the view, so it is centred instead.
                topRight = (cameraX) + OrthographicHalfWidth * lerpValue;
                // Check if we're no longer out of bounds
                if (topRight >= maxX + xLimit) {
                    cameraX = Mathf.Lerp (
                        minX - xLimit + OrthographicHalfWidth * lerpValue,
                        maxX + xLimit - OrthographicHalfWidth * lerpValue, 0.5f);
                }
            }
            // Right side offscreen
        } else if (rightDiff > 0) {
            cameraX = maxX + xLimit - OrthographicHalfWidth * lerpValue;
            topLeft = (cameraX) - OrthographicHalfWidth * lerpValue;
            // Check if we're no longer out of bounds
            if (topLeft <= minX - xLimit) {
                cameraX = Mathf.Lerp (
                    minX - xLimit + OrthographicHalfWidth * lerpValue,
                    maxX + xLimit - OrthographicHalfWidth * lerpValue, 0.5f);
            }
        }
        // Rounds to two decimals with midpoints away from zero, for example 12.3456 to 12.35.
        cameraX = (float) System.Math.Round (cameraX, 2, System.MidpointRounding.AwayFromZero);
        return cameraX;
    }

    /// <summary>
    /// This is the same clamp on the vertical axis, using Screen.height / 100. At height 1080 the
    /// half-height is 10.8.
    /// </summary>
    public static float ApplyCameraLimitsVertical (float cameraY, float minY, float maxY) {
        var xLimit = 0;
        var yLimit = 0;

        var  OrthographicHalfHeight = Screen.height / 100f;
        var lerpValue = 1f;

        var topLeft = (cameraY) - OrthographicHalfHeight * lerpValue;
        var topRight = (cameraY) + OrthographicHalfHeight * lerpValue;

        // Figure out how much each edge is off (if at all)
        var leftDiff = (minY - yLimit) - (topLeft);
        var rightDiff = (topRight) - (maxY + yLimit);

        // If the left side is offscreen
        if (leftDiff > 0) {
            // If the right side is also offscreen
            if (rightDiff > 0) {
                cameraY = Mathf.Lerp (
                    minY - yLimit + OrthographicHalfHeight * lerpValue,
                    maxY + yLimit - OrthographicHalfHeight * lerpValue,
                    0.5f);
            } else {
                // Left is offscreen but right is within bounds
                cameraY = minY - yLimit + OrthographicHalfHeight * lerpValue;
                topRight = (cameraY) + OrthographicHalfHeight * lerpValue;
                // Check if we're no longer out of bounds
                if (topRight >= maxY + yLimit) {
                    cameraY = Mathf.Lerp (
                        minY - yLimit + OrthographicHalfHeight * lerpValue,
                        maxY + yLimit - OrthographicHalfHeight * lerpValue, 0.5f);
                }
            }
            // Right side offscreen
        } else if (rightDiff > 0) {
            cameraY = maxY + yLimit - OrthographicHalfHeight * lerpValue;
            topLeft = (cameraY) - OrthographicHalfHeight * lerpValue;
            // Check if we're no longer out of bounds
            if (topLeft <= minY - yLimit) {
                cameraY = Mathf.Lerp (
                    minY - yLimit + OrthographicHalfHeight * lerpValue,
                    maxY + yLimit - OrthographicHalfHeight * lerpValue, 0.5f);
            }
        }
        cameraY = (float) System.Math.Round (cameraY, 2, System.MidpointRounding.AwayFromZero);

        return cameraY;
    }

}
