/*
 * Declares a single parameterless Scare call for objects that can be scared.
 */
using UnityEngine;

public interface IScareable
{
    void Scare();
}
