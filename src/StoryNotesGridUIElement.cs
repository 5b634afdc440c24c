/*
 * One cell of the story notes grid, holding a state image and a number label.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class StoryNotesGridUIElement : MonoBehaviour {

	[SerializeField]
	public Image statePlace;


	[SerializeField]
	public Text idPlace;

	[HideInInspector]
	private int id;

	public int ID
	{
		get { return id; }
		set
		{
			id = value;
			// The label is one-based, so ID 0 shows "1". idPlace must be assigned before ID is
			// set.
			idPlace.text = (id + 1).ToString();
		}
	}

	private void Start()
	{

	}

	private void Update()
	{

	}
}
