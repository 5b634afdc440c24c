using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sign sprites and how many of them make the win combination.
/// </summary>
public interface ISigns
{
    int WinSignsCountCombination { get; }
    List<Sprite> Signs { get; }
}
