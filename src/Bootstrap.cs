/*
 * Starts the game's services and stays alive across scene loads. Awake runs in a fixed order:
 * localization, saved data, service config, the shared managers on SystemModel, then event
 * listeners, tween settings and version info. Listeners must come after the managers because
 * CreateEvents uses SystemModel.EventManager, which CreateManagers sets. Start then brings up the
 * Facebook SDK and Adjust, fires the startup events and begins the bootstrap loading profile.
 */
using UnityEngine;
using com.adjust.sdk;
using UnityEngine.UI;

public class Bootstrap : MonoBehaviour
{
    [SerializeField]
	private Text versionText;
	[SerializeField]
	private LoadingScreen loadingScreen;
	[SerializeField]
	private TutorialController tutorialController;
    [SerializeField]
    private TextAsset[] localeFiles;
    [SerializeField]
    private TextAsset servicesText;
	[SerializeField]
	private TextAsset versionInfo;

	void Awake()
    {
        DontDestroyOnLoad(this);

        LocalizationManager.Initialise ( localeFiles );
        LoadPersistedData();         
        LoadServiceData();

        CreateManagers();
        CreateEvents();

		DG.Tweening.DOTween.Init(false, true, DG.Tweening.LogBehaviour.ErrorsOnly);
		
		DisplayVersionInfo();
		Cheats.Initialise();
    }

	void OnApplicationPause( bool isPaused )
	{
		if(!isPaused)
		{
			// On resume, the app activation is reported only once the SDK has finished
			// initializing, since FB.Init completes later through its callback.
			if(FB.IsInitialized)
			{
				FB.ActivateApp();
			}
		}
	}

    void Start()
    {
        FB.Init(OnFacebookInitialised, null, null);
        InitialiseAdjust();

        AppEvents.FireStartupEvents();
        
		loadingScreen.Load (new BootstrapLoadingProfile(), false);
    }
    
    void OnFacebookInitialised()
    {
        // This reports the first app activation once Facebook init completes.
        FB.ActivateApp();
    }

    void CreateManagers()
    {
        // Each manager is found by GameObject name, so the scene must hold objects with exactly
        // these names and components, or startup throws on a null lookup.
        SystemModel.AddEventManager(GameObject.Find("EventManager").GetComponent<EventManager>());
        SystemModel.AddWindowManager(GameObject.Find("WindowManager").GetComponent<WindowManager>());
        SystemModel.AddAudioManager(GameObject.Find("AudioManager").GetComponent<AudioManager>());
        SystemModel.AddBackendServiceConfig(GameObject.Find("BackendRequestManager").GetComponent<BackendServiceConfig>());

        SystemModel.LoadingScreen = loadingScreen;
		SystemModel.TutorialController = tutorialController;
	}
    
    void CreateEvents()
    {
        SystemModel.EventManager.AddListener(new StartConversationEventListener(), typeof(StartConversationEvent).FullName, EventListenerGroupEnums.None);
        SystemModel.EventManager.AddListener(new ConversationEndedEventListener(), typeof(ConversationEndedEvent).FullName, EventListenerGroupEnums.None);
        SystemModel.EventManager.AddListener(new StartBattleEventListener(), typeof(StartBattleEvent).FullName, EventListenerGroupEnums.None);
        SystemModel.EventManager.AddListener(new AnalyticEventListener(GameObject.Find("BackendRequestManager").GetComponent<AnalyticEventDispatcher>()),
            typeof(AnalyticEvent).FullName, EventListenerGroupEnums.None);

		// One listener instance handles all three tutorial events.
		TutorialEventListener tutorialEventListener = new TutorialEventListener(tutorialController);
		SystemModel.EventManager.AddListener(tutorialEventListener, typeof(TutorialProgressEvent).FullName, EventListenerGroupEnums.None);
		SystemModel.EventManager.AddListener(tutorialEventListener, typeof(ShowTutorialEvent).FullName, EventListenerGroupEnums.None);
		SystemModel.EventManager.AddListener(tutorialEventListener, typeof(HideTutorialEvent).FullName, EventListenerGroupEnums.None);
    }

	void DisplayVersionInfo()
    {
        // The version label's parent also survives scene loads, while the label itself starts
        // hidden.
        DontDestroyOnLoad(versionText.gameObject.transform.parent);
		VersionInfo.LoadVersionInfo(versionInfo);

		versionText.enabled = false;
    }
    
    void LoadServiceData()
    {
        ServicesParser servicesParser = new ServicesParser();
        servicesParser.ParseServicesData(servicesText.text);
    }

    void LoadPersistedData()
    {
        PersistanceSystem.Init("default");
        PersistanceSystem.LoadAllData();

        GameModel.PartyModel = new PartyModel();
        GameModel.CurrencyModel = new CurrencyModel();
    }

    private void InitialiseAdjust()
    {
        DontDestroyOnLoad(GameObject.Find("Adjust"));

        AdjustConfig adjustConfig = new AdjustConfig(string.Empty, AdjustEnvironment.Sandbox);
        // The environment ends up as Production whatever the constructor was given. The app token
        // is chosen per platform, and on any other platform, such as the editor, Adjust is never
        // started.
        adjustConfig.environment = AdjustEnvironment.Production;
        adjustConfig.setAttributionChangedDelegate(AttributionChangedDelegate);

        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                StartAdjust(adjustConfig, "YOUR_IOS_ADJUST_APP_TOKEN");
                break;
            case RuntimePlatform.Android:
                StartAdjust(adjustConfig, "YOUR_ANDROID_ADJUST_APP_TOKEN");
                break;
        }
    }

    private void StartAdjust(AdjustConfig adjustConfig, string appToken)
    {
        adjustConfig.appToken = appToken;
        Adjust.start(adjustConfig);
    }

    private void AttributionChangedDelegate(AdjustAttribution attribution)
    {
        AppEvents.FireAdjustEvents(attribution);
    }
}
