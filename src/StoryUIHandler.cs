/*
 * Builds a grid of story notes from the settings asset and drives the detail panel for the
 * selected note. CreateGrid clones the template element once per note and selects note 0.
 * SelectGridElement fills in the preview, cost and button visibility and rewires the buy button to
 * the selected note. Buying deducts money through IMoney, marks the note opened in stored
 * preferences and swaps the cell sprite. CurrentID holds the last selection so CheckMoney and
 * RepeatSelectActions can refresh or replay it later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class StoryUIHandler : SerializedMonoBehaviour
{
    [SerializeField]
    private OnAwakeEvent onAwakeEvent;

    [System.Serializable]
    public class OnAwakeEvent : UnityEvent { }

    [System.Serializable]
    public class OnBuyElement : UnityEvent { }

    [System.Serializable]
    public class OnSelectItemID : UnityEvent<int> { }

    [SerializeField]
    private OnBuyElement onBuyElement;

    [SerializeField]
    private OnSelectItemID onSelectItemID;

    [SerializeField]
    private StoryNotesSettings settings;

    [SerializeField]
    private StoryNotesGridUIElement gridElementPrefab;

    [SerializeField]
    private Transform gridElementsContainer;

    [SerializeField]
    private Sprite openedGridElement;

    [SerializeField]
    private Sprite closedGridElement;

    [SerializeField]
    private Button buyButton;

    [SerializeField]
    private GameObject viewButton;

    [SerializeField]
    private Text previewTextPlace;

    [SerializeField]
    private string previewLockedText;

    [SerializeField]
    private Text storyTextPlace;

    [SerializeField]
    private Text currentElementCost;

    [SerializeField]
    private int previewCharCountText = 30;

    [SerializeField]
    private IMoney moneyImplementation;

    #region CurrentID
    /// <summary>
    /// Stays -1 until a cell is selected. CheckMoney indexes notes with it, so a selection must
    /// come first.
    /// </summary>
    private int currentID = -1;
    public int CurrentID
    {
        get { return currentID; }
        set { currentID = value; }
    }
    #endregion
    private void Awake()
	{
        onAwakeEvent.Invoke();
	}

    public void CreateGrid()
    {
        foreach(StoryNotesSettings.StoryNoteElementData data in settings.notes)
        {
            // Each clone gets its note id, which also sets its visible number, and a sprite based
            // on the note's stored opened state.
            StoryNotesGridUIElement newElement = Instantiate(gridElementPrefab, gridElementsContainer);
            newElement.ID = data.id;
            newElement.statePlace.sprite = data.IsOpened ? openedGridElement : closedGridElement;
        }
        // The template is destroyed after cloning, so a second call finds no template to clone.
        Destroy(gridElementPrefab.gameObject);

        StoryNotesGridUIElement[] children = gridElementsContainer.GetComponentsInChildren<StoryNotesGridUIElement>();

        foreach(StoryNotesGridUIElement child in children)
        {
            if(child.ID == 0)
            {
                SelectGridElement(child);
            }
            // Sibling order follows note id, so the cells appear in the same order as the list in
            // the settings.
            child.transform.SetSiblingIndex(child.ID);
        }
    }



    public void SelectGridElement(StoryNotesGridUIElement element)
    {
        // element.ID indexes settings.notes directly, so ids must equal list positions, as
        // SetCosts assigns them.
        StoryNotesSettings.StoryNoteElementData elementData = settings.notes[element.ID];
        bool isOpened = elementData.IsOpened;
        int elementCost = elementData.cost;

        CurrentID = element.ID;

        buyButton.gameObject.SetActive(!isOpened);
        viewButton.SetActive(isOpened);

        // Opened notes show a preview; locked ones show the locked text plus a one-based number.
        // Example with previewCharCountText 30: a 40-character text shows its first 30 characters
        // plus "...". A 20-character text is shown whole plus "..." because 23 is not over 30.
        previewTextPlace.text = isOpened ? (elementData.text.Length + 3 > previewCharCountText ? elementData.text.Substring(0, Mathf.Min(previewCharCountText, elementData.text.Length)) : elementData.text) + "..." : previewLockedText + " #" + (element.ID + 1);
        // Affordability is checked once at selection; CheckMoney runs the check again after the
        // money changes.
        buyButton.interactable = elementCost <= moneyImplementation.Money;
        storyTextPlace.text = elementData.text;
        currentElementCost.text = elementCost.ToString();
        // Clearing first keeps only the listener for the current selection, so one click buys
        // exactly one note.
        buyButton.onClick.RemoveAllListeners();

        // The lambda captures this selection's element, data and cost and acts on them regardless
        // of later changes to CurrentID.
        buyButton.onClick.AddListener(() =>
        {
            onBuyElement.Invoke();
            moneyImplementation.Money -= elementCost;
            element.statePlace.sprite = openedGridElement;
            elementData.IsOpened = true;
            previewTextPlace.text = (elementData.text.Length + 3 > previewCharCountText ? elementData.text.Substring(0, Mathf.Min(previewCharCountText, elementData.text.Length)) : elementData.text) + "...";
        });
        // Raised last, after the panel already shows the new selection.
        onSelectItemID.Invoke(element.ID);
    }

    public void CheckMoney()
    {
        StoryNotesSettings.StoryNoteElementData elementData = settings.notes[CurrentID];
        int elementCost = elementData.cost;
        buyButton.interactable = elementCost <= moneyImplementation.Money;
    }

    public void RepeatSelectActions()
    {
        onSelectItemID.Invoke(CurrentID);
    }

    private void Start()
	{

	}

	private void Update()
	{

	}
}
