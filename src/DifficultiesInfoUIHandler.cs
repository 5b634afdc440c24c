using UnityEngine;
using UnityEngine.UI;

public class DifficultiesInfoUIHandler : MonoBehaviour
{
    [SerializeField] private DifficultiesInfo info;

    [SerializeField] private Text descriptionPanel;

    // Start is called before the first frame update
    void Start()
    {
        // Joy is shown by default until another difficulty is chosen.
        SetDifficultyDescription(GameDifficulties.Joy);

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetDifficultyDescription(GameDifficulties dif)
    {
        // A difficulty with no entry makes Find return null, and reading its description then
        // throws.
        descriptionPanel.text = info.descriptions.Find(x => x.difficulty == dif).description;
    }
}
