/*
 * Chooses the allowed screen orientations once at startup. Android devices whose screen diagonal
 * exceeds 6.5 inches may rotate only between the two landscape modes; every other device only
 * between the two portrait modes. The diagonal is the pixel diagonal divided by the reported DPI.
 */
using UnityEngine;

public class SetupScreenOrientation : MonoBehaviour
{
    public static float DeviceDiagonalSizeInInches()
    {

        // For 1080×1920 at 480 dpi, the diagonal is about 2203 pixels, or 4.59 inches, so the
        // device counts as a phone. If Screen.dpi reports 0, the float division gives infinity and
        // the device counts as larger than 6.5 inches.
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        // Calculate actual diagonal size in inches
        float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2)) / Screen.dpi;
        return diagonalInches;
    }

    public static bool IsTabletBasedOnSize()
    {
        return DeviceDiagonalSizeInInches() > 6.5f;
    }

    void Start()
    {
        // Off Android, isTablet is always false, so only portrait rotation is allowed.
        bool isTablet = Application.platform == RuntimePlatform.Android && IsTabletBasedOnSize();

        // Auto-rotation is switched on first so the per-orientation flags below govern which
        // rotations happen.
        Screen.orientation = ScreenOrientation.AutoRotation;

        Screen.autorotateToLandscapeLeft = isTablet;
        Screen.autorotateToLandscapeRight = isTablet;

        Screen.autorotateToPortrait = !isTablet;
        Screen.autorotateToPortraitUpsideDown = !isTablet;

        // The allowed set only limits future rotation, so a current orientation outside it is
        // forced into the set, and auto-rotation is then turned back on.
        if (isTablet)
        {
            if (Screen.orientation is ScreenOrientation.Portrait or ScreenOrientation.PortraitUpsideDown)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                Screen.orientation = ScreenOrientation.AutoRotation;
            }
        }

        if (!isTablet)
        {
            if (Screen.orientation is ScreenOrientation.LandscapeLeft or ScreenOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.Portrait;
                Screen.orientation = ScreenOrientation.AutoRotation;
            }
        }
    }
}
