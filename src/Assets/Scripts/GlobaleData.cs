/*
 * Board size constants (8 by 8) and the number of passes per mode, which is 456 for both modes.
 */
using UnityEngine;

public static class GlobaleData
{
    public const int row = 8;
    public const int col = 8;

    public static int GetTotalPassSize(GameMode mode)
    {
        if (mode == GameMode.GameMode_001)
        {
            return 456;
        }
        else
        {
            return 456;
        }
    }
}
