/*
 * The shared managers, set once by Bootstrap and read everywhere through these properties.
 */
public static class SystemModel
{
    /// <summary>
    /// These four have private setters and change only through the Add methods; a later Add call
    /// replaces the earlier manager, and reads before it return null.
    /// </summary>
    public static EventManager EventManager { get; private set; }
    public static WindowManager WindowManager { get; private set; }
    public static AudioManager AudioManager { get; private set; }
    public static BackendServiceConfig BackendServiceConfig { get; private set; }
    /// <summary>
    /// The loading screen and tutorial controller have public setters and are assigned directly.
    /// </summary>
    public static LoadingScreen LoadingScreen { get; set; }
    public static TutorialController TutorialController { get; set; }

    public static void AddEventManager(EventManager eventManager)
    {
        EventManager = eventManager;
    }

    public static void AddWindowManager(WindowManager windowManager)
    {
        WindowManager = windowManager;
    }

    public static void AddAudioManager(AudioManager audioManager)
    {
        AudioManager = audioManager;
    }

    public static void AddBackendServiceConfig(BackendServiceConfig backendServiceConfig)
    {
        BackendServiceConfig = backendServiceConfig;
    }
}
