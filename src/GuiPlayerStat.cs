/*
 * Base for labels that show a player stat for one game type. Awake loads the stat stored under
 * PlayerStat plus the type name, from either the current session data or saved prefs. It falls
 * back to an empty record, so subclasses never see null.
 */
using UnityEngine;
using UnityEngine.UI;
using TALVANIX;
using Altevel;

[RequireComponent(typeof(Text))]
public class GuiPlayerStat : MonoBehaviour {
	public TypeOfGame GameType;
	public bool IsSessionStat;

	protected Text Label;
	protected PlayerStat Stat;

	protected virtual void Awake() {
		var statKey = "PlayerStat" + GameType;
		Stat = IsSessionStat ? LevelDataTransferer.Peek<PlayerStat>(statKey) : EncryptedPrefs.Get<PlayerStat>(statKey, null);
		if (Stat == null) {
			Stat = new PlayerStat();
		}
		Label = GetComponent<Text>();
	}
}
