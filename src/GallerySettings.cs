/*
 * Asset that keeps one gallery entry per animation clip of a chosen animator controller, each with
 * an id, a cost and a prefs key for its opened flag. Changing the controller in the inspector
 * rebuilds the whole dictionary through SetCosts.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using Sirenix.Utilities;
using UnityEngine.Serialization;

[ExecuteInEditMode]
[CreateAssetMenu(fileName = "GallerySettings", menuName = "CALLATIX/Menu/GallerySettings")]
public class GallerySettings : SerializedScriptableObject
{
    [SerializeField, OnValueChanged("SetCosts")]private RuntimeAnimatorController galleryAnimator;
    [SerializeField]
    [ListDrawerSettings(ShowIndexLabels = true)]
    [InfoBox("Animation clips here only for easier values setting!", InfoMessageType.Info)]
    public IndexedDictionary<AnimationClip, GalleryElementData> animationCosts = new IndexedDictionary<AnimationClip, GalleryElementData>();

    public void SetCosts()
    {
        Debug.Log("Created new list");
        // Replaces the dictionary, so hand-edited costs are lost; entries are added in the
        // controller's clip order.
        animationCosts = new IndexedDictionary<AnimationClip, GalleryElementData>();
        for (int i = 0; i < galleryAnimator.animationClips.Length; i++)
        {
            // Cost grows by 50 per index (clip 0 costs 50, clip 2 costs 150 with key
            // galleryItem2); prefsKey is assigned before IsOpened, so setting IsOpened to false
            // clears the stored flag under the new key.
            GalleryElementData newElement = new GalleryElementData
            {
                cost = (i + 1) * 50,
                id = i,
                prefsKey = "galleryItem" + i,
                IsOpened = false
            };

            animationCosts.Add(galleryAnimator.animationClips[i], newElement);
        }
    }
    [Serializable]
    public class GalleryElementData
    {
        [ReadOnly]
        [SerializeField]
        public int id;
        [ReadOnly]
        [SerializeField]
        public string prefsKey;
        [SerializeField]
        public int cost = 50;
        [SerializeField]
        [ShowInInspector]
        public bool IsOpened
        {
            get { return PlayerPrefsElite.GetBoolean(prefsKey); }
            set { PlayerPrefsElite.SetBoolean(prefsKey, value);}
        }
    }
}
