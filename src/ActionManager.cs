using UnityEngine;

/// <summary>
/// Plays the avatars' actions.
/// </summary>
public class ActionManager : MonoBehaviour
{
	public bool touch_enable;

	public void giveMainAvatarLive(bool live) { }
	public void PlayMainAvatarDaiji() { }
	public void MainAvatarStartWink() { }
	public void PlayMainAvatarStartListen() { }
	public void PlayMainAvatarStopListen() { }
	public void MainAvatarStartSpeak() { }
	public void MainAvatarStopSpeak() { }
	public void PlayARAction(ActionArConfigVO vo) { }
	public ActionConfigVO getActionConfigVOBySexAndType(string sex, string type, bool isRandom) { return null; }
}
