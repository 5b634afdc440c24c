/*
 * An asset listing story notes with their cost and text. Each note's opened state is not kept in
 * the asset but in PlayerPrefsElite, under its prefsKey.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[ExecuteInEditMode]
[CreateAssetMenu(fileName = "StoryNotesSettings", menuName = "CALLATIX/Menu/StoryNotesSettings")]
public class StoryNotesSettings : SerializedScriptableObject {

	[SerializeField]
	[ListDrawerSettings(ShowIndexLabels = true)]
	public List<StoryNoteElementData> notes = new List<StoryNoteElementData>();

	[SerializeField]
	private int setCostStep = 50;

	[System.Serializable]
	public class StoryNoteElementData
	{
		[ReadOnly]
		[SerializeField]
		public int id;

		[ReadOnly]
		[SerializeField]
		public string prefsKey;

		[SerializeField]
		[ShowInInspector]
		public bool IsOpened
		{
			get
			{
				// Reads storage on every access; nothing is cached in the note.
				return PlayerPrefsElite.GetBoolean(prefsKey);
			}
			set
			{
				PlayerPrefsElite.SetBoolean(prefsKey, value);
			}
		}

		[SerializeField]
		public int cost = 50;
		[SerializeField]
		[MultiLineProperty(3)]
		public string text = string.Empty;

	}

	[Button("Set costs", ButtonSizes.Small)]
	public void SetCosts()
	{
		Debug.Log("Created new list");
		// Renumbers notes by list index. Example with setCostStep 50: note 2 gets id 2, cost 150
		// and key "note2", and its stored opened state is reset to false.
		for(int i = 0; i < notes.Count; i++)
		{
			notes[i].id = i;
			notes[i].cost = (i + 1) * setCostStep;
			notes[i].prefsKey = "note" + i;
			notes[i].IsOpened = false;
		}
	}

	private void Start()
	{

	}

	private void Update()
	{

	}
}
