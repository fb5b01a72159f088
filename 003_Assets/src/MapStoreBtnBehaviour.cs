/*
 * Handles a store-map button that either opens the store or sends the player from the store into a
 * fight, depending on btnType when Start binds the click callback. OnEnable shows the door again,
 * loads the door and voice clips once, and shows the guide until the fight guide has been passed.
 * On a first game with an untried gun, the door shows a try-gun tip whose callback runs the fight
 * transition and equips that gun; otherwise the transition runs at once.
 */
using UnityEngine;

public class MapStoreBtnBehaviour:MarsBehaviour
{

	public BtnType btnType;
	public MUIButton myButton;
	public GameObject doorGo;
	public GameObject guideGo;
	private AudioClip sound_opendoor;
	private AudioClip[] sounds_women;
	/// <summary>
	/// Set after the first load, so later enables reuse the clip array instead of loading it again.
	/// </summary>
	private bool isInitWomenSound=false;

	public enum BtnType{
		Store,
		Door
	}

	private  void OnEnable ()
	{
		if(doorGo!=null){
		doorGo.SetActive (true);
		}
		if(sound_opendoor==null){
		sound_opendoor=MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCommon/OpenDoor_Store");
		}
		if(!isInitWomenSound)
		{
			sounds_women = new AudioClip[MusicPath.SFX_COMMON_WOMENS.Length];
			for(int i= 0; i < sounds_women.Length; ++i)
			{
				sounds_women [i] = MarsSingelton<AudioManager>.Instance.LoadMusic (MusicPath.SFX_COMMON_WOMENS[i]);
			}
			isInitWomenSound = true;
		}
		// HasFightGuide only becomes true in StartToFight, so the guide reappears on every enable
		// until a fight has been started.
		if(!GUIDEInfo.HasFightGuide)
		{
			guideGo.SetActive(true);
		}
	}

	private void Start()
	{
		if(myButton!=null)
		{
			// The callback is bound once in Start, which runs after the first OnEnable; changing
			// btnType later has no effect on the click.
			switch(btnType)
			{
			case BtnType.Door:
				myButton.SetClickCallBack (StartToFight);
				break;
			case BtnType.Store:
				myButton.SetClickCallBack (OpenStore);
				break;
			}
		}
	}


	private void OpenStore()
	{
		MarsSingelton<AudioManager>.Instance.PlayRandomObjSfx(sounds_women);
		MarsSingelton<UIManager>.Instance.OpenStoreMenu ();
		guideGo.SetActive (false);
	}

	private void StartToFight()
	{
		//技能介绍试枪
		//有枪库存且为第一次游戏(第一次的fightcount为-1)
		if(GetTryGunIndex()!=-1&&MarsSingelton<GameRecord>.Instance.FightCount==-1)
		{
			// The tip's callback holds the whole transition, so nothing moves on until the tip
			// calls it back.
			MarsSingelton<CUITipController>.Instance.tipOthers.Show (TipType.T_TryGun, ()=>{
				if(MarsSingelton<GameInfo>.Instance.role!=null){
					MarsSingelton<GameInfo>.Instance.role.m_System.SetCharacterDir (false);
				}
				MarsSingelton<GameManager>.Instance.theMapManager.TransToNextMap(MarsSingelton<GameManager>.Instance.theMapManager.TStoreToFight);
				MarsSingelton<GameInfo>.Instance.ResetEnemyTotalCount ();
				MarsSingelton<AudioManager>.Instance.PlayObjSfx (sound_opendoor);
				doorGo.SetActive (false);
				MarsSingelton<PetManager>.Instance.ResetPet ();
				C_Invoke(IntoEnemyCount ,2);
				MarsSingelton<GameRecord>.Instance.PassOneFight();
				guideGo.SetActive (false);
				GUIDEInfo.HasFightGuide = true;
				//试枪枪库=>身上的枪
				//获得试枪枪库=>枪的index
				if(MarsSingelton<GameInfo>.Instance.IsTryGun)
				{
					MarsSingelton<GameInfo>.Instance.SetUpGun(GetTryGunIndex());
					//修改试枪枪库
					MarsSingelton<GameInfo>.Instance.TryGunIndex = GetTryGunIndex();
				}
			},GetTryGunIndex());
		}else{//其他情况跳过
			if(MarsSingelton<GameInfo>.Instance.role!=null){
				MarsSingelton<GameInfo>.Instance.role.m_System.SetCharacterDir (false);
			}
			MarsSingelton<GameManager>.Instance.theMapManager.TransToNextMap(MarsSingelton<GameManager>.Instance.theMapManager.TStoreToFight);
			MarsSingelton<GameInfo>.Instance.ResetEnemyTotalCount ();
			MarsSingelton<AudioManager>.Instance.PlayObjSfx (sound_opendoor);
			doorGo.SetActive (false);
			MarsSingelton<PetManager>.Instance.ResetPet ();
			C_Invoke(IntoEnemyCount ,2);
			MarsSingelton<GameRecord>.Instance.PassOneFight();
			guideGo.SetActive (false);
			GUIDEInfo.HasFightGuide = true;
		}
	}


	int GetTryGunIndex()
	{
		// Checks guns 6 to 9 in order and returns the first whose level is below zero. For
		// example, if gun 6 has level 0 and gun 7 has level -1, the result is 7. If none is
		// negative, the result stays -1 and StartToFight takes the direct path.
		int index = -1;
		//m249
		if( MarsSingelton<DataManager>.Instance.GetRoleGunLevel(6)<0 )
		{
			index = 6;
		}
		//awm
		else if( MarsSingelton<DataManager>.Instance.GetRoleGunLevel(7)<0 )
		{
			index = 7;
		}
		//barrletIV
		else if( MarsSingelton<DataManager>.Instance.GetRoleGunLevel(8)<0 )
		{
			index = 8;
		}
		//kar98k
		else if( MarsSingelton<DataManager>.Instance.GetRoleGunLevel(9)<0 )
		{
			index = 9;
		}
		UnityEngine.Debug.Log(index+"            ==================");
		return index;
	}

	public void IntoEnemyCount()
	{
		(MarsSingelton<UIManager>.Instance.gameController as CUIGameController).EnemyCountIn ();
	}
	  
}
