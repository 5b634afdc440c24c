/*
 * Declares two enums, one for BSP split directions and one for digging-map algorithm choices.
 */
using UnityEngine;

public enum BSPSplitDirection
{
    HORIZONTAL,
    VERTICAL,
    MAX
}

public enum DiggingMapGeneratorAlgorithmChoice
{
    RecursiveBacktracker,
    HuntAndKill,
}
