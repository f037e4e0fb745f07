using UnityEngine;

using Frankfort.Threading;

public class AvatarToolMain : MonoBehaviour {

	void Awake() {
		Common.config = GetComponent<ConfigManager>();
		Common.config.InitConfig();

		Common.avatar = GetComponent<AvatarManager>();
		Common.ui = GetComponent<UIManager>();
		Common.asset = GetComponent<AssetManager>();
		Common.action = GetComponent<ActionManager>();
		Common.plugin = GetComponent<PluginManager>();
	}
	
	void Start() {


		Common.plugin.tomEnable = false;
		Common.avatar.showAvatar(null);
		Common.action.giveMainAvatarLive(true);
	}
}
