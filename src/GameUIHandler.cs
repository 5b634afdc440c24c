using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Formats the night number and reward for the HUD.
/// </summary>
public class GameUIHandler : MonoBehaviour
{
    [SerializeField] private Text nightCounter;
    [SerializeField] private Text nightReward;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateNightCounter(int night)
    {
        nightCounter.text = "Night " + night;        
    }

    public void UpdateNightReward(int reward)
    {
        // Shows the reward with a leading plus, for example 25 becomes "+25".
        nightReward.text = "+" + reward.ToString();
    }
}
