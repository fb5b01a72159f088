/*
 * Marker that changes the background music once its x position reaches zero or less: on enable it
 * maps its MusicType to a Resources path under BGMusic, and Update then calls
 * AudioManager.TranslateMusic a single time. The path is worked out only while myMusicPath is
 * empty, so once per instance, while isUsed resets on every enable so a re-enabled marker can fire
 * again.
 */
using UnityEngine;

public class AudioPoint : MarsBehaviour
{
		public MusicType myType;
	
		private bool isUsed = false;
		private Transform myTrans;
		private string myMusicPath;
	
		void OnEnable ()
		{
				isUsed = false;
				myTrans = transform;
		
				if (string.IsNullOrEmpty (myMusicPath)) {
						switch (myType) {
						case MusicType.music_map_1:
								myMusicPath = "BGMusic/BG_Map_1";
								break;
						case MusicType.music_map_3:
								myMusicPath = "BGMusic/BG_Map_3";
								break;
			
						case MusicType.music_map_4:
								myMusicPath = "BGMusic/BG_Map_4";
								break;
			
						case MusicType.music_map_store:
								myMusicPath = "BGMusic/BG_Map_Store";
								break;
			
						case MusicType.music_map_fight:
								myMusicPath = "BGMusic/BG_Map_Fight";
								break;
			
						case MusicType.music_map_degula:
								myMusicPath = "BGMusic/BG_Map_Degula";
								break;
			
						case MusicType.music_map_wuyao:
								myMusicPath = "BGMusic/BG_Map_Wuyao";
								break;

						case MusicType.music_map_duyan:
								myMusicPath = "BGMusic/BG_Map_Duyan";
								break;
						// Unlisted types leave myMusicPath unset.
						default:
								break;
						}
				}
		}

		void Update ()
		{
				if (isUsed) {
						return;
				}
		
				if (myTrans.position.x <= 0) {
						isUsed = true;
						AudioManager.Instance.TranslateMusic (myMusicPath);
				}
		}

		public enum MusicType
		{
				music_map_1,
				music_map_3,
				music_map_4,
		
				music_map_store,
				music_map_fight,
				music_map_degula,
				music_map_wuyao,
				music_map_duyan
		}
}
