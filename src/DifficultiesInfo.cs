/*
 * Asset holding a list of difficulty entries, each pairing a GameDifficulties value with
 * description text edited in a three-line inspector box; lookups take the first matching entry.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "DifficultiesInfo", menuName = "CALLATIX/Game/Difficulties Info")]
public class DifficultiesInfo : ScriptableObject
{
    [SerializeField] public List<Description> descriptions;

    [Serializable]
    public class Description
    {
        public GameDifficulties difficulty;
        [MultiLineProperty(3)] public string description;
    }
}
