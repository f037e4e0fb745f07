/// <summary>
/// The managers every part of the app reaches; AvatarToolMain sets them in Awake.
/// </summary>
public class Common
{
	public static ConfigManager config;
	public static AvatarManager avatar;
	public static UIManager ui;
	public static AssetManager asset;
	public static ActionManager action;
	public static PluginManager plugin;
	public static ARManager ar;
	public static AnimationManager animation;
	public static ShotManager shot;
	public static VersionManager version;
	public static CallManager call;
	public static HeadManager head;
	public static PhotoManager photo;

	// Low-memory phones download the _low bundles.
	public static bool isLowDevice;

	// Set when an eye model is chosen: the eyes take the skin's eye colour again.
	public static bool ResetAvatarYanjingColorNow;
}
