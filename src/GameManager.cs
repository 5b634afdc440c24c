/*
 * Runs a game night. At Start it loads the difficulty and night from GameSettings, then it derives
 * the night's reward, spawns the night's enemies from object pools and reports each step through
 * inspector-wired UnityEvents. Setting CurrentNight is the central trigger: it recomputes
 * CurrentReward, which raises onSetReward, and then raises onSetNight. SetSignHandlers takes the
 * same Enemy array type that onSetEnemies raises. Wins arrive through CheckCombinationResult, and
 * AddReward credits the reward to GameData.
 */
using DG.Tweening;
using EZObjectPools;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Windows;

public class GameManager : SerializedMonoBehaviour
{
    [Serializable]
    public class OnSetDifficulty : UnityEvent<GameDifficulties> { }
    [Serializable]
    public class OnSetNight : UnityEvent<int> { }
    [Serializable]
    public class OnSetReward : UnityEvent<int> { }
    [Serializable]
    public class IsBaseResult : UnityEvent<bool> { }

    [Serializable]
    public class OnSetEnemies : UnityEvent<Enemy[]> { }
    [Serializable]
    public class OnSetEnemySigns : UnityEvent<SignEnemyHandler[]> { }
    [Serializable]
    public class OnNightComplete : UnityEvent { }
    [Serializable]
    public class OnGameOver : UnityEvent { }

    /// <summary>
    /// A per-difficulty table of night configurations; SetEnemies picks the entry whose dif matches
    /// settings.difficulty.
    /// </summary>
    [Serializable]
    public class NightDifficultySettings
    {
        public GameDifficulties dif;
        public List<NightEnemySettings> settings;
    }

    /// <summary>
    /// The enemy pools and counts allowed on one night number.
    /// </summary>
    [Serializable]
    public class NightEnemySettings
    {
        public int night;
        public List<EnemySet> allowedEnemies;
    }

    /// <summary>
    /// The base reward for a night, before the difficulty scaling applied in CurrentNight.
    /// </summary>
    [Serializable]
    public class NightRewardSettings
    {
        public int night;
        public int reward = 50;
    }

    /// <summary>
    /// type must be one of the pools found under enemyPoolsContainer, because SetEnemies matches
    /// pools by reference.
    /// </summary>
    [Serializable]
    public class EnemySet
    {
        public EZObjectPool type;
        public int count;
    }

    [HideReferenceObjectPicker][InlineProperty]
    [SerializeField] private DebugFlow debug;

    [SerializeField] private OnSetDifficulty onSetDifficulty;
    [SerializeField] private OnSetNight onSetNight;
    [SerializeField] private OnSetReward onSetReward;
    [SerializeField] private IsBaseResult isBaseResult;

    [SerializeField] private OnSetEnemies onSetEnemies;
    [SerializeField] private OnSetEnemySigns onSetEnemySigns;
    [SerializeField] private OnNightComplete onNightComplete;
    [SerializeField] private OnGameOver onGameOver;

    [SerializeField] private List<NightDifficultySettings> nightDifficultySettings;
    [SerializeField] private List<NightRewardSettings> nightRewardSettings;

    [SerializeField] private Transform enemyPoolsContainer;
    /// <summary>
    /// Filled once in Awake from enemyPoolsContainer and its active descendants.
    /// </summary>
    private List<EZObjectPool> enemyPools = new List<EZObjectPool>();

    [SerializeField] private string menuScene = "menu";

    [SerializeField] private GameSettings settings;
    [SerializeField] private GameData data;

    /// <summary>
    /// The starting night for development runs launched directly in the editor; during play it is
    /// shown through CurrentNight instead.
    /// </summary>
    [SerializeField][HideInPlayMode]
    private int _currentNight;
    [ShowInInspector][HideInEditorMode]
    public int CurrentNight
    {
        get { 
            return _currentNight;
        }
        set {
            _currentNight = value;
            // Requires a NightRewardSettings entry for every night reached, because Find returns
            // null when none matches. Listeners see the unscaled base here, then the scaled value
            // from the compound assignment below, except on Normal.
            CurrentReward = nightRewardSettings.Find(x => x.night == _currentNight).reward;
            // Integer scaling by settings.difficulty: a base of 50 gives 25 on Easy, 50 on Normal,
            // 100 on Hard and 10 on Joy; a base of 7 on Easy gives 3.
            switch (settings.difficulty)
            {
                case GameDifficulties.Easy:
                    CurrentReward /= 2;
                    break;
                case GameDifficulties.Normal:
                    break;
                case GameDifficulties.Hard:
                    CurrentReward *= 2;
                    break;
                case GameDifficulties.Joy:
                    CurrentReward /= 5;
                    break;
            }
            
            // Raised after the reward is set, so onSetNight listeners can read the new
            // CurrentReward.
            onSetNight.Invoke(_currentNight); 
        } 
    }

    [SerializeField] private CameraPoint baseCameraPoint;

    /// <summary>
    /// Selects quality level 2 with shadows or 1 without; the true argument applies expensive
    /// changes immediately.
    /// </summary>
    public bool ShadowsOn { set => QualitySettings.SetQualityLevel(value? 2: 1, true); }

    private int currentReward;
    public int CurrentReward {
        get { return currentReward; }
        set {
            currentReward = value;
            onSetReward.Invoke(value);
        }
    }

    /// <summary>
    /// Reports true only when the camera warps to the base point.
    /// </summary>
    public void OnWarpToPoint(CameraPoint point)
    {
        isBaseResult.Invoke(point == baseCameraPoint);
    }

    private void Awake()
    {
        // New tweens use unscaled time, so they keep running when SetTimeScale sets the scale to
        // 0.
        DOTween.Init(true);
        DOTween.defaultTimeScaleIndependent = true;

        ShadowsOn = settings.ShadowsOn;
        AudioListener.volume = settings.SoundsOn? 1: 0;

        enemyPools.AddRange(enemyPoolsContainer.GetComponentsInChildren<EZObjectPool>());
    }

    // Start is called before the first frame update
    void Start()
    {
        // Release builds, and any run entered from the menu, resume the saved difficulty and
        // night. The flag is then cleared, so a later direct editor run uses the inspector values
        // instead.
        if (!Debug.isDebugBuild || settings.LoadedFromMenu)
        {
            onSetDifficulty.Invoke(settings.LastDif);
            CurrentNight = settings.LastNight;
            settings.LoadedFromMenu = false;
            debug.print("Loaded from menu or release build");
        }
        else
        {
            onSetDifficulty.Invoke(settings.difficulty);
            CurrentNight = CurrentNight; //to invoke setters
        }
    }

    void Update()
    {

    }

    public void LoadMenu()
    {
        SceneManager.LoadScene(menuScene);
    }

    public void SetTimeScale(float scale)
    {
        debug.print("Setted time scale to " + scale);
        Time.timeScale = scale;
    }


    /// <summary>
    /// Deactivates every pooled object first, so the previous night's enemies are cleared before
    /// new ones are taken.
    /// </summary>
    public void SetEnemies()
    {
        foreach (var pool in enemyPools)
        {
            pool.ObjectList.ForEach(x => { x.SetActive(false); });
        }

        List<Enemy> enemies = new List<Enemy>();

        // Needs matching entries for the current difficulty and CurrentNight. Each enemy spawns at
        // its pool template's position and rotation.
        foreach (EnemySet allowedEnemy in nightDifficultySettings.Find(x => x.dif == settings.difficulty).settings.Find(x => x.night == CurrentNight).allowedEnemies)
        {
            GameObject obj;
            EZObjectPool pool = enemyPools.Find(x => x == allowedEnemy.type);

            for (int i = 0; i < allowedEnemy.count; i++)
            {
                pool.TryGetNextObject(pool.Template.transform.position, pool.Template.transform.rotation, out obj);
                obj.SetActive(true);
                enemies.Add(obj.GetComponent<Enemy>());
            }
        }
        onSetEnemies.Invoke(enemies.ToArray());
    }

    /// <summary>
    /// Collects the SignEnemyHandler on or under each enemy; onSetEnemySigns is raised only when at
    /// least one is found.
    /// </summary>
    public void SetSignHandlers(Enemy[] activeEnemies)
    {
        List<SignEnemyHandler> signs = new List<SignEnemyHandler>();

        foreach (Enemy enemy in activeEnemies)
        {

            SignEnemyHandler s = enemy.GetComponentInChildren<SignEnemyHandler>();
            if (s != null)
            {
                signs.Add(s);
            }
        }

        if (signs.Count > 0)
        {
            onSetEnemySigns.Invoke(signs.ToArray());
        }
    }

    /// <summary>
    /// A false result does nothing; only a true one completes the night.
    /// </summary>
    public void CheckCombinationResult(bool result)
    {
        if (result)
        {
            onNightComplete.Invoke();
            debug.print("Night complete");
        }
    }

    public void NextNight()
    {
        // Goes through the setter, so the reward is recomputed and onSetNight is raised for the
        // new night.
        CurrentNight++;
    }

    public void RestartCurrentNight()
    {
        // Self-assignment re-runs the setter, replaying the night's reward and onSetNight events
        // without changing the number.
        CurrentNight = CurrentNight;
    }

    public void GameOver()
    {
        onGameOver.Invoke();
    }

    /// <summary>
    /// Adds the current night's scaled reward to the GameData money total.
    /// </summary>
    public void AddReward()
    {
        data.Money += CurrentReward;
    }
}
