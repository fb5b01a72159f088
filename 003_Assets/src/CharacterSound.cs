/*
 * Loads the character's sound clips through the AudioManager singleton and plays one of them per
 * game event: jumps, hurt, deaths, footsteps, landing, gold pickups, pet steps and shooting. Start
 * fills every clip except the shoot clip, which SetCharacterSound loads from a gun index, so each
 * play method expects its matching load to have run first.
 */
using UnityEngine;

/// <summary>
/// Character sound.
/// 角色音效
/// </summary>
public class CharacterSound : MarsBehaviour {

	/// <summary>
	/// 跑步声音
	/// </summary>
	private AudioClip sound_run;
	
	/// <summary>
	/// 跳跃声音
	/// </summary>
	private AudioClip sound_jump;
	
	/// <summary>
	/// 受伤声音
	/// </summary>
	private AudioClip sound_hurt;
	
	/// <summary>
	/// 跑酷死亡声音
	/// </summary>
	private AudioClip sound_parkourdead;
	
	/// <summary>
	/// 战斗死亡声音
	/// </summary>
	private AudioClip sound_fightdead;
	
	/// <summary>
	/// 捡到金币声音
	/// </summary>
	private AudioClip sound_getgold;
	
	/// <summary>
	/// 金币全满声音
	/// </summary>
	private AudioClip sound_goldfull;
	
	/// <summary>
	/// 二段跳声音
	/// </summary>
	private AudioClip sound_doubleJump;
	
	private AudioClip sound_getgem;
	
	private AudioClip sound_footstep;
	
	private AudioClip sound_ground;
	
	/// <summary>
	/// Left null by Start; filled only by SetCharacterSound.
	/// </summary>
	private AudioClip sound_Shoot;
	
	private AudioClip sound_stepmonster;
	
	private AudioClip sound_stepshark;

	private int curShootIndex;

	private bool isInit;
	
	void Awake () {
		isInit = false;
	}
	
	/// <summary>
	/// Initialize this instance.
	/// 初始化角色音效
	/// </summary>
	void Start () {
		// Each clip is loaded once by path here and kept for the component's life; a play method
		// called before Start hands AudioManager a null clip.
		sound_run = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCharacter/CharacterRun");
		sound_jump = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCharacter/CharacterJump");
		sound_doubleJump = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCharacter/CharacterDoubleJump");
		sound_hurt = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCharacter/CharacterHurt");
		sound_parkourdead = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCharacter/CharacterDeathParkour");
		sound_fightdead = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCharacter/CharacterDeathFight");
		sound_footstep = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCharacter/CharacterFootstep");
		sound_ground = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCharacter/CharacterGround");
		sound_getgold = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxGold/GetGold");
		sound_goldfull = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxGold/GoldFull");
		sound_stepmonster = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxPet/Pet_Step_Monster");
		sound_stepshark = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxPet/Pet_Step_Shark");
	}
	
	public void SetCharacterSound(int _gunIndex)
	{
		// _gunIndex is used directly as an index into MusicPath.SFX_GUN_SHOOTS, so it must lie
		// within that array; a later call replaces the earlier clip.
		sound_Shoot = MarsSingelton<AudioManager>.Instance.LoadMusic(MusicPath.SFX_GUN_SHOOTS[_gunIndex]);
	}
	
	/// <summary>
	/// 播放角色射击音效
	/// </summary>
	public void PlayShootSound()
	{
		// Plays through PlayObjSfx, as GetGold, GetGoldFull and Ground do; the jump, hurt, death,
		// footstep and pet step sounds go through PlaySingleSfx instead.
		MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_Shoot);
	}
	
	/// <summary>
	/// 获取金币音效
	/// </summary>
	public void GetGold()
	{
		// Plays the single-pickup clip; GetGoldFull plays a different clip from the same SfxGold
		// folder.
		MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_getgold);
	}
	
	/// <summary>
	/// 拾取宝石的音效
	/// </summary>
	public void GetGem() 
	{
	}
	
	/// <summary>
	/// 金币全满之后的音效
	/// </summary>
	public void GetGoldFull()
	{
		MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_goldfull);
	}
	
	/// <summary>
	/// 跳跃音效
	/// </summary>
	public void Jump()
	{
		MarsSingelton<AudioManager>.Instance.PlaySingleSfx(sound_jump);
	}
	
	/// <summary>
	/// 二段跳跃音效
	/// </summary>
	public void DoubleJump()
	{
		MarsSingelton<AudioManager>.Instance.PlaySingleSfx(sound_doubleJump);
	}
	
	/// <summary>
	/// 角色受伤音效
	/// </summary>
	public void Hurt()
	{
		MarsSingelton<AudioManager>.Instance.PlaySingleSfx(sound_hurt);
	}
	
	/// <summary>
	/// 角色跑酷死亡音效
	/// </summary>
	public void ParkourDead()
	{
		// ParkourDead and FightDead use separate clips, loaded from CharacterDeathParkour and
		// CharacterDeathFight.
		MarsSingelton<AudioManager>.Instance.PlaySingleSfx(sound_parkourdead);
	}
	
	/// <summary>
	/// 角色战斗死亡声
	/// </summary>
	public void FightDead()
	{
		MarsSingelton<AudioManager>.Instance.PlaySingleSfx(sound_fightdead);
	}
	
	public void FootStep()
	{
		MarsSingelton<AudioManager>.Instance.PlaySingleSfx(sound_footstep);
	}
	
	public void Ground()
	{
		MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_ground);
	}
	
	public void MonsterStep()
	{
		// MonsterStep and SharkStep play the two clips loaded from the SfxPet folder in Start.
		MarsSingelton<AudioManager>.Instance.PlaySingleSfx(sound_stepmonster);
	}
	
	public void SharkStep()
	{
		MarsSingelton<AudioManager>.Instance.PlaySingleSfx(sound_stepshark);
	}
}
