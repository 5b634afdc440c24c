/*
 * Builds the gallery grid from the GallerySettings dictionary and drives the buy and view controls
 * for the selected entry. CreateGrid spawns one element per dictionary entry, selects ID 0 and
 * orders the children by ID. SelectGridElement reads that entry's opened flag and cost, shows
 * either the buy or the view button, and rewires the buy button to spend money and mark the entry
 * opened. CheckMoney and RepeatSelectActions read the shared CurrentID, so they rely on a
 * selection having been made first.
 */
using System;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using UnityEngine.Events;
using Sirenix.Utilities;
using Object = UnityEngine.Object;

public class GalleryUIHandler : SerializedMonoBehaviour
{
    #region Var
    [SerializeField] private OnAwakeEvent onAwakeEvent;
    [SerializeField] private OnBuyElement onBuyElement;
    [SerializeField] private OnSelectItemID onSelectItemID;
    [SerializeField] private GallerySettings settings;
    [SerializeField] private GalleryGridUIElement gridElementPrefab;
    [SerializeField] private Transform gridElementsContainer;
    [SerializeField] private Sprite openedGridElement;
    [SerializeField] private Sprite closedGridElement;
    [SerializeField] private Button buyButton;
    [SerializeField] private GameObject viewButton;
    [SerializeField] private RawImage previewColor;
    [SerializeField] private Color openedPreview;
    [SerializeField] private Color closedPreview;
    [SerializeField] private Text currentElementCost;
        
    [SerializeField] private IMoney moneyImplementation;

    public int CurrentID
    {
        get { return currentID; }
        set { currentID = value; }
    }

    /// <summary>
    /// Stays -1 until SelectGridElement runs; CheckMoney and RepeatSelectActions use whatever ID is
    /// stored here.
    /// </summary>
    private int currentID = -1;
    #endregion

    #region Unity

    private void Awake()
    {
        onAwakeEvent.Invoke();
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion

    #region Funcs

    /// <summary>
    /// Creates items
    /// </summary>
    public void CreateGrid()
    {
        foreach (var item in settings.animationCosts)
        {
            var element = Instantiate(gridElementPrefab, gridElementsContainer);
            // The entry's position in the dictionary becomes the element ID, which
            // SelectGridElement later passes to Get to find the same entry; the element displays
            // ID + 1.
            element.ID = settings.animationCosts.IndexOf(item.Key);
            element.statePlace.sprite = item.Value.IsOpened ? openedGridElement : closedGridElement;
        }
        Destroy(gridElementPrefab.gameObject);
        // Selects the element with ID 0 and moves each element to the sibling index equal to its
        // ID, so the entry at dictionary index 2 ends up third in the container.
        foreach (var element in gridElementsContainer.GetComponentsInChildren<GalleryGridUIElement>())
        {
            if (element.ID == 0)
            {
                SelectGridElement(element);
            }
            element.transform.SetSiblingIndex(element.ID);
        }
    }
    
    /// <summary>
    /// Execute on button press event for selecting an item, injects to button event
    /// </summary>
    /// <param name="element">Selected grid element</param>
    public void SelectGridElement(GalleryGridUIElement element)
    {
        var elementData = settings.animationCosts.Get(element.ID).Value;
       
        bool isOpened = elementData.IsOpened;
        int elementCost = elementData.cost;
        CurrentID = element.ID;
        buyButton.gameObject.SetActive(!isOpened);
        viewButton.SetActive(isOpened);
        previewColor.color = isOpened ? openedPreview : closedPreview;
        // Disabled only when the cost exceeds Money; a cost equal to the balance, such as 100 with
        // 100 money, stays affordable.
        buyButton.interactable = elementCost <= moneyImplementation.Money;
        currentElementCost.text = elementCost.ToString();
        // Clearing first leaves only the current element's purchase handler; otherwise every
        // earlier selection would also fire on one click.
        buyButton.onClick.RemoveAllListeners();
        buyButton.onClick.AddListener(() =>
        {
            onBuyElement.Invoke();            
            // Uses the cost and entry captured when this listener was added, so the purchase
            // applies to the element selected at that moment.
            moneyImplementation.Money -= elementCost;
            element.statePlace.sprite = openedGridElement;
            elementData.IsOpened = true;
            previewColor.color = openedPreview;
        });
        onSelectItemID.Invoke(element.ID);
    }

    /// <summary>
    /// Check if player has enough money for the animation
    /// </summary>
    public void CheckMoney()
    {
        // Re-evaluates affordability for the stored selection without rebuilding the buy listener.
        var elementData = settings.animationCosts.Get(CurrentID).Value;
        int elementCost = elementData.cost;        
        buyButton.interactable = elementCost <= moneyImplementation.Money;
    }

    /// <summary>
    /// Reupdate Id related events (which didnt trigger when grid elements were first created)
    /// </summary>
    public void RepeatSelectActions()
    {
        onSelectItemID.Invoke(CurrentID);
    }

    #endregion
    #region Delegates
    [Serializable]
    public class OnAwakeEvent : UnityEvent
    {
        
    }
    
    [Serializable]
    public class OnBuyElement : UnityEvent
    {
            
    }
    
    [Serializable]
    public class OnSelectItemID : UnityEvent<int>
    {
            
    }
    #endregion
}
