/*
 * Fills the shared Common registry at startup: Awake takes each manager from components on the
 * same GameObject, and Start then uses them to turn tom off, show the default avatar and make the
 * main avatar live.
 */
using UnityEngine;

using Frankfort.Threading;

public class AvatarToolMain : MonoBehaviour {

	void Awake() {
		// Config is the only manager initialized here; the others are only looked up.
		Common.config = GetComponent<ConfigManager>();
		Common.config.InitConfig();

		Common.avatar = GetComponent<AvatarManager>();
		Common.ui = GetComponent<UIManager>();
		Common.asset = GetComponent<AssetManager>();
		Common.action = GetComponent<ActionManager>();
		Common.plugin = GetComponent<PluginManager>();
		Common.ar = GetComponent<ARManager>();
		Common.animation = GetComponent<AnimationManager>();
		Common.shot = GetComponent<ShotManager>();
		Common.version = GetComponent<VersionManager>();
		Common.call = GetComponent<CallManager>();
		Common.head = GetComponent<HeadManager>();
		Common.photo = GetComponent<PhotoManager>();
	}
	
	/// <summary>
	/// Unity runs Start after the Awake calls in the scene, so every Common slot filled above is
	/// set before it is used here.
	/// </summary>
	void Start() {


		Common.plugin.tomEnable = false;
		Common.avatar.showAvatar(null);
		Common.action.giveMainAvatarLive(true);
	}
}
