/*
 * Keeps one AdsManager component as a singleton that is found in the scene or created on first
 * access. Start initializes the Appodeal SDK for interstitial and rewarded video ads, and two
 * public calls show those ad types. Awake settles which component is the instance and OnDestroy
 * clears it.
 */
using UnityEngine;
using AppodealAds.Unity.Api;

public class AdsManager : MonoBehaviour
{
    private static AdsManager _instance;
    [SerializeField] private bool isPersistent = false;
    [SerializeField] private bool testMode = false;
    [SerializeField] string appKey = string.Empty;

    #region Properties
    public static AdsManager Instance
    {
        get
        {
            // Unity's overloaded bool test treats a destroyed component as false, so a stale
            // reference is also replaced.
            if (!_instance)
            {
                AdsManager temp = FindObjectOfType<AdsManager>();
                if (temp)
                {
                    _instance = temp;
                }
                else
                {
                    GameObject gameObject = new GameObject("AdsManager", typeof(AdsManager));
                    _instance = gameObject.GetComponent<AdsManager>();
                }
            }
            return _instance;
        }
        private set
        {
            _instance = value;
        }
    }
    #endregion

    #region Unity Methods                                        
    protected AdsManager() { } // guarantee this will be always a singleton only - can't use the constructor!
    private void Awake()
    {
        //If singleton and already instantiated then delete this
        if (Instance != this)
        {
            // A later duplicate destroys its own GameObject, so only the first instance stays.
            Destroy(gameObject);
        }

        if (isPersistent)
        {
            DontDestroyOnLoad(Instance);
        }

        // Test mode is forced off outside development builds, even if the inspector flag is set.
        if (!Debug.isDebugBuild)
        {
            testMode = false;
        }
    }

    private void OnDestroy()
    {
        //If Singleton instance == this the delete the instance too
        if (Instance == this)
        {
            // Clearing the reference lets the getter find or create a fresh instance later.
            Instance = null;
        }
    }

    private void Start()
    {
        Appodeal.setTesting(testMode);

        Appodeal.disableLocationPermissionCheck();
        // The two ad-type flags are combined with bitwise OR, so one call initializes both.
        Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);
        Appodeal.setTesting(testMode);
    }

    private void Update()
    {

    }
    #endregion

    #region Methods
    public void ShowInterstitial()
    {
        Appodeal.show(Appodeal.INTERSTITIAL);
    }

    public void ShowRewarded()
    {
        Appodeal.show(Appodeal.REWARDED_VIDEO);
    }
    #endregion

}
