using System;
using System.Collections;
using System.Collections.Generic;
using CyneVik.GameConstructor;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
#region
public partial class SaveLoadManager : MonoBehaviour
{
	public bool godMode;
	public bool creativeToggle;
	public static bool isCreative;
	public TutorialManager tutorManager;
	string folder;

	public CharacterStats statsScript;

	public List<Pickable> playerSlots;

	public List<int> slotsPropID;
	public List<int> slotsPropCond;
	public List<int> slotsPropQuant;
	public List<int> slotsPropStack;

	public List<int> chestsPids;

	public List<int> bedsPids;

	public List<int> tablesPids;

	public List<int> watermakerPids;
	public List<bool> watermakerWood;
	public List<bool> watermakerWater;
	public List<bool> watermakerCup;
	public List<bool> watermakerReady;
	public List<int> watermakerCupCond;
	public List<float> watermakerTimer;

	public List<int> furnacePids;
	public List<bool> furnaceWood;
	public List<bool> furnaceFood;
	public List<int> furnaceType;
	public List<float> furnaceTimer;
	public List<bool> furnaceFat;

	public List<int> floorsIds;
	public List<float> floorHealth;

	public List<Floor> ceilsF;
	public List<int> ceilsIds;
	public List<int> ceilsPids;

	public List<Floor> stairsF;
	public List<int> stairsIds;
	public List<int> stairsPids;

	public List<int> wallsPids;
	public List<int> hasTorches;
	public List<int> torchActive;
	public List<float> torchRTimer;
	public List<float> torchLTimer;

	public List<int> doorsPids;

	public List<int> windowsPids;

	public List<int> columnsPids;

	// WeaponCrafting
	public List<int> spikesPids;

	public List<int> floorTorchPids;
	public List<bool> floorTorchFat;
	public List<bool> floorTorchActive;
	public List<float> floorTorchTimer;

	public List<int> netPids;
	
	public List<int> palmBoxPids;
	public List<bool> palmBoxDirt;
	public List<bool> palmBoxSeed;
	public List<bool> palmBoxWet;
	public List<float> palmBoxAnimTime;

	public List<Transform> floorsT;
	public List<Transform> ceilsT;
	public List<Transform> stairsT;
	public List<Transform> wallsT;
	public List<Transform> doorsT;
	public List<Transform> windowsT;
	public List<Transform> columnsT;
	public List<Transform> spikesT;
	public List<Transform> floorTorchT;
	public List<Transform> netT;
	public List<Transform> palmBoxT;
	public List<Transform> chestsT;
	public List<Transform> bedsT;
	public List<Transform> tablesT;
	public List<Transform> watermakerT;
	public List<Transform> furnaceT;

	bool loaded;
	
	bool checkSupports;

	public int floorLastId;

	public bool runInEditMode;

	public Text daysText;
	public WeatherMaster weatherMaster;
	public SettingsMenuToggle langToggle;

	public static SaveLoadManager Instance;

	public Toggle slotOne;
	public GameObject continueBttn;
	public GameObject newGameWC;
	public GameObject newGameWOC;
	public Transform character;
	public Transform shark;
	public GameObject[] prefabs;
	bool isNewGame;

	[FMODUnity.EventRef]
	public string FMODEvent_destroy;
	private FMOD.Studio.EventInstance FMODEventInstance_destroy;

	public void Quit()
	{
		SaveAll();
		Application.Quit();
	}

	public void LangRu()
	{
		LanguageManager lManager = LanguageManager.Instance;
		lManager.ChangeLanguage("ru");
		tutorManager.lang = 2;
		ES2.Save(2, "Lang");
	}

	public void LangEn()
	{
		LanguageManager lManager = LanguageManager.Instance;
		lManager.ChangeLanguage("en");
		tutorManager.lang = 1;
		ES2.Save(1, "Lang");
	}

	public void AfterDeath() => SpinADS3();

	void SpinADS3()
	{
		if (ShopController.GGInt == "2" || ShopController.GGInt == "3")
		{
			ShopController.GGIsReward = true;
			UnityEngine.Debug.Log("点击成功2");
			androidToast();
			ShopController.Instance.androidGGinit(callback =>
			{
				UnityEngine.Debug.Log("点击成功1");
				if (callback)
				{
					AfterDeathSuccess();
				
					UnityEngine.Debug.Log("点击成功");
					ShopController.GGIsReward = false;
					androidToast1();
				}
			});
		}
		
		else AfterDeathSuccess();
	}

	public void androidToast()
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("Toast");
	}
	
	public void androidToast1()
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("Toast1");
	}

	void OnRewardedAdResult(bool callback) {
            UnityEngine.Debug.Log("点击成功1");
            if (callback)
                {
                	AfterDeathSuccess();
                    UnityEngine.Debug.Log("点击成功");
                    ShopController.GGIsReward = false;
                    androidToast1();
                }
	}

	void HandleShowResult(ShowResult result)
	{
		
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log("Ad.Finished");
				AfterDeathSuccess();
				break;
			case ShowResult.Skipped:
				Debug.Log("Ad.Skipped");
				AfterDeathSuccess();
				break;
			case ShowResult.Failed:
				Debug.Log("Ad.Failed");
				AfterDeathMenu();
				break;

			default:
				throw new ArgumentOutOfRangeException(nameof(result), result, null);
		}
	}
	
	
	void AfterDeathMenu() {
		Shark.StopMusic();
		if (Shark.sharkIndi.activeSelf)
			Shark.sharkIndi.SetActive(false);

		character.position = new Vector3(0, 2, 0);

		statsScript.waterBar.fillAmount = statsScript.currentWater = 1;
		statsScript.foodBar.fillAmount = statsScript.currentFood = 1;
		statsScript.healthBar.fillAmount = statsScript.currentHealth = 1;

		weatherMaster.cycle = 7;
		weatherMaster.days = 0;
		weatherMaster.rain = true;
		weatherMaster.rainStart = 1;
		weatherMaster.rainEnd = 4;

		daysText.text = "0";

		if (floorsT.Count == 0)
		{
			floorLastId = 0;
			GameObject newFloor = Instantiate(prefabs[0]);
			newFloor.transform.position = new Vector3(transform.position.x, 1, transform.position.z);
			newFloor.transform.eulerAngles = new Vector3(0, 25, 0);
			floorsT.Add(newFloor.transform);
			floorsIds.Add(floorLastId);
			newFloor.GetComponent<Floor>().id = floorLastId;
			floorHealth.Add(newFloor.GetComponent<Floor>().health);
			floorLastId += 1;
			Save(0);
		}
		
		GUI_manager.Instance.GUI_DeadScreen(false);
		GUI_manager.Instance.GUI_MainMenu(true);
	}

	
	

	void AfterDeathSuccess()
	{
		GUI_manager.Instance.GUI_DeadScreen(false);
		GUI_manager.Instance.GUI_GameplayMenu(true);
		Shark.StopMusic();
		if (Shark.sharkIndi.activeSelf)
			Shark.sharkIndi.SetActive(false);

		character.position = new Vector3(0, 2, 0);

		statsScript.waterBar.fillAmount = statsScript.currentWater = 1;
		statsScript.foodBar.fillAmount = statsScript.currentFood = 1;
		statsScript.healthBar.fillAmount = statsScript.currentHealth = 1;

		if (floorsT.Count != 0) return;
		floorLastId = 0;
		GameObject newFloor = Instantiate(prefabs[0]);
		newFloor.transform.position = new Vector3(transform.position.x, 1, transform.position.z);
		newFloor.transform.eulerAngles = new Vector3(0, 25, 0);
		floorsT.Add(newFloor.transform);
		floorsIds.Add(floorLastId);
		newFloor.GetComponent<Floor>().id = floorLastId;
		floorHealth.Add(newFloor.GetComponent<Floor>().health);
		floorLastId += 1;
		Save(0);
	}

	public void CheckNewGame()
	{
		if (isNewGame)
		{
			slotOne.group.SetAllTogglesOff();
			slotOne.isOn = true;
			isNewGame = false;
		}
	}

	public void NewGame(int reason)
	{
		isNewGame = true;

		if (!isCreative)
		{
			tutorManager.StopCoroutines();
			
			weatherMaster.cycle = 7;

			if (TutorialManager.isTutor)
			{
				shark.position = new Vector3(-30, 0.2f, -45);
				shark.gameObject.SetActive(false);
				statsScript.TextsDisabler();
				tutorManager.NewGame();
			}
			else
			{
				shark.gameObject.SetActive(true);
				weatherMaster.cycle = 8;
			}
		}
		else weatherMaster.hourInSeconds = 0;

		weatherMaster.days = 0;

		weatherMaster.rain = true;
		weatherMaster.rainStart = 19;
		weatherMaster.rainEnd = 23;

		daysText.text = "0";

		ES2.Delete(folder + "SlotsPropID");
		ES2.Delete(folder + "SlotsPropCond");
		ES2.Delete(folder + "SlotsPropQuant");
		ES2.Delete(folder + "SlotsPropStack");
		
		ES2.Delete(folder + "WatermakerT");
		ES2.Delete(folder + "WatermakerPids");
		ES2.Delete(folder + "WatermakerWood");
		ES2.Delete(folder + "WatermakerWater");
		ES2.Delete(folder + "WatermakerCup");
		ES2.Delete(folder + "WatermakerCupCond");
		ES2.Delete(folder + "WatermakerTimer");
		ES2.Delete(folder + "WatermakerReady");
		ES2.Delete(folder + "FurnacePids");
		ES2.Delete(folder + "FurnaceT");
		ES2.Delete(folder + "FurnaceWood");
		ES2.Delete(folder + "FurnaceFood");
		ES2.Delete(folder + "FurnaceType");
		ES2.Delete(folder + "FurnaceTimer");
		ES2.Delete(folder + "FurnaceFat");
		ES2.Delete(folder + "ChestsT");
		ES2.Delete(folder + "ChestsPIDs");
		ES2.Delete(folder + "NetT");
		ES2.Delete(folder + "NetPids");
		
		ES2.Delete(folder + "BedsT");
		ES2.Delete(folder + "BedsPids");
		
		ES2.Delete(folder + "TablesT");
		ES2.Delete(folder + "TablesPids");
		
		ES2.Delete(folder + "LastID");
		ES2.Delete(folder + "FloorsT");
		ES2.Delete(folder + "FloorsIds");
		ES2.Delete(folder + "FloorsHP");
		ES2.Delete(folder + "WallsT");
		ES2.Delete(folder + "WallsPids");
		ES2.Delete(folder + "WallTorches");
		ES2.Delete(folder + "ActiveWallTorch");
		ES2.Delete(folder + "WallTorchRTimer");
		ES2.Delete(folder + "WallTorchLTimer");
		ES2.Delete(folder + "FloorTorchT");
		ES2.Delete(folder + "FloorTorchPIDs");
		ES2.Delete(folder + "FloorTorchFat");
		ES2.Delete(folder + "FloorTorchActive");
		ES2.Delete(folder + "FloorTorchTimer");
		ES2.Delete(folder + "DoorsT");
		ES2.Delete(folder + "DoorsPids");
		ES2.Delete(folder + "WindowsT");
		ES2.Delete(folder + "WindowsPids");
		
		ES2.Delete(folder + "ColumnsT");
		ES2.Delete(folder + "ColumnsPids");
		
		ES2.Delete(folder + "SpikesT");
		ES2.Delete(folder + "SpikesPids");
		
		ES2.Delete(folder + "CeilsT");
		ES2.Delete(folder + "CeilsF");
		ES2.Delete(folder + "CeilsIds");
		ES2.Delete(folder + "CeilsPids");
		ES2.Delete(folder + "StairsT");
		ES2.Delete(folder + "StairsF");
		ES2.Delete(folder + "StairsIds");
		ES2.Delete(folder + "StairsPids");
		ES2.Delete(folder + "PalmBoxT");
		ES2.Delete(folder + "PalmBoxPids");
		ES2.Delete(folder + "PalmBoxDirt");
		ES2.Delete(folder + "PalmBoxSeed");
		ES2.Delete(folder + "PalmBoxWet");
		ES2.Delete(folder + "PalmBoxAnimTime");
		
		ES2.Delete(folder + "DAY");
		ES2.Delete(folder + "Exp");
		ES2.Delete(folder + "ExpToLvl");
		ES2.Delete(folder + "Food");
		ES2.Delete(folder + "Health");
		ES2.Delete(folder + "Lvl");
		ES2.Delete(folder + "RAIN");
		ES2.Delete(folder + "RainEnd");
		ES2.Delete(folder + "RainStart");
		ES2.Delete(folder + "TOD");
		ES2.Delete(folder + "TutorStage");
		ES2.Delete(folder + "Water");
		ES2.Delete(folder + "PlayerSpawnPoint");

		floorsT.Clear();
		floorsIds.Clear();
		floorHealth.Clear();
		chestsT.Clear();
		chestsPids.Clear();
		floorTorchT.Clear();
		floorTorchPids.Clear();
		floorTorchFat.Clear();
		floorTorchActive.Clear();
		floorTorchTimer.Clear();
		watermakerPids.Clear();
		watermakerT.Clear();
		watermakerWood.Clear();
		watermakerWater.Clear();
		watermakerCup.Clear();
		watermakerReady.Clear();
		watermakerCupCond.Clear();
		watermakerTimer.Clear();
		furnacePids.Clear();
		furnaceT.Clear();
		furnaceWood.Clear();
		furnaceFood.Clear();
		furnaceType.Clear();
		furnaceTimer.Clear();
		furnaceFat.Clear();
		ceilsT.Clear();
		ceilsF.Clear();
		ceilsIds.Clear();
		ceilsPids.Clear();
		stairsT.Clear();
		stairsF.Clear();
		stairsIds.Clear();
		stairsPids.Clear();
		wallsT.Clear();
		wallsPids.Clear();
		hasTorches.Clear();
		torchActive.Clear();
		torchRTimer.Clear();
		torchLTimer.Clear();
		doorsT.Clear();
		doorsPids.Clear();
		windowsT.Clear();
		windowsPids.Clear();
		columnsT.Clear();
		columnsPids.Clear();
		spikesT.Clear();
		spikesPids.Clear();
		palmBoxT.Clear();
		palmBoxPids.Clear();
		palmBoxDirt.Clear();
		palmBoxSeed.Clear();
		palmBoxWet.Clear();
		palmBoxAnimTime.Clear();
		netT.Clear();
		netPids.Clear();
		
		bedsT.Clear();
		bedsPids.Clear();
		
		tablesT.Clear();
		tablesPids.Clear();
		
		var raft = GameObject.FindGameObjectsWithTag("Raft");
		foreach (GameObject target in raft) DestroyImmediate(target);

		floorLastId = 0;

		GameObject newFloor = Instantiate(prefabs[0]);
		newFloor.transform.position = new Vector3(transform.position.x, 1, transform.position.z);
		newFloor.transform.eulerAngles = new Vector3(0, 25, 0);
		floorsT.Add(newFloor.transform);
		floorsIds.Add(floorLastId);
		newFloor.GetComponent<Floor>().id = floorLastId;
		floorHealth.Add(newFloor.GetComponent<Floor>().health);
		floorLastId += 1;

		foreach (Pickable pickable in playerSlots)
		{
			pickable.propID[0] = 0;
			pickable.propCond[0] = 0;
			pickable.quantity[0] = 0;
			pickable.maxStack[0] = 0;
		}

		if (!isCreative)
		{
			playerSlots[12].propID[0] = 11;
			playerSlots[12].propCond[0] = 80;
			playerSlots[12].quantity[0] = 1;
			playerSlots[12].maxStack[0] = 1;

			playerSlots[15].propID[0] = 16;
			playerSlots[15].propCond[0] = 0;
			playerSlots[15].quantity[0] = 5;
			playerSlots[15].maxStack[0] = 5;

			playerSlots[16].propID[0] = 35;
			playerSlots[16].propCond[0] = 0;
			playerSlots[16].quantity[0] = 5;
			playerSlots[16].maxStack[0] = 5;
		}
		else 
		{
			playerSlots[12].propID[0] = 12;
			playerSlots[12].propCond[0] = 100;
			playerSlots[12].quantity[0] = 1;
			playerSlots[12].maxStack[0] = 1;

			playerSlots[13].propID[0] = 13;
			playerSlots[13].propCond[0] = 100;
			playerSlots[13].quantity[0] = 1;
			playerSlots[13].maxStack[0] = 1;
		}
		
		character.position = new Vector3(0, 2, 0);

		statsScript.currentHealth = 1;
		statsScript.currentFood = 1;
		statsScript.currentWater = 1;
		statsScript.currentExp = 0;
		statsScript.lvl = 1;
		statsScript.StatsReset();
	}

	// Continue Found
	public void CheckContinue() => continueBttn.SetActive(true);

	public void SetShark()
	{
		if (TutorialManager.isTutor)
		{
			shark.position = new Vector3(-30, 0.2f, -45);
			shark.gameObject.SetActive(false);
		}
		else
		{
			shark.gameObject.SetActive(true);
			tutorManager.Continue();
		}
	}

	public void SwitchScene()
	{
		if (!isCreative) SceneManager.LoadScene(1);
		else SceneManager.LoadScene(0);
	}

	void Awake()
	{
		Instance = this;

		isCreative = creativeToggle;

		if (isCreative)
		{
			folder = "creative_";
			statsScript.TextsDisabler();
		}
		else folder = string.Empty;

		if (ES2.Exists("Lang"))
		{
			if (ES2.Load<int>("Lang") == 2)
			{
				LanguageManager lManager = LanguageManager.Instance;
				lManager.ChangeLanguage("ru");
				tutorManager.lang = 2;
				langToggle.SetToggleValue(false);
			}

			if (ES2.Load<int>("Lang") == 1)
			{
				LanguageManager lManager = LanguageManager.Instance;
				lManager.ChangeLanguage("en");
				tutorManager.lang = 1;
			}
		}
		else if (Application.systemLanguage == SystemLanguage.Russian ||
		         Application.systemLanguage == SystemLanguage.Belarusian ||
		         Application.systemLanguage == SystemLanguage.Ukrainian) 
			LangRu();
		else
			LangEn();

		FMODEventInstance_destroy = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_destroy);
		
		Advertisement.Initialize(SingletonPrefab<CyneVik.GameConstructor.GameConstructor>.Instance.unityAdGameId);

		// CHARACTER STATS & GLOBAL
		if (ES2.Exists(folder + "Health"))
		{
			weatherMaster.cycle = ES2.Load<float>(folder + "TOD");
			weatherMaster.days = ES2.Load<int>(folder + "DAY");

			if (ES2.Exists(folder + "RAIN"))
			{
				weatherMaster.rain = ES2.Load<bool>(folder + "RAIN");
				weatherMaster.rainStart = ES2.Load<int>(folder + "RainStart");
				weatherMaster.rainEnd = ES2.Load<int>(folder + "RainEnd");
				if (ES2.Exists(folder + "Cloudiness")) 
					weatherMaster.cloudiness = 
						ES2.Load<float>(folder + "Cloudiness") > 0.7f ? 
						0.69f : ES2.Load<float>(folder + "Cloudiness");
			}
			daysText.text = "0";
		
			statsScript.currentHealth = ES2.Load<float>(folder + "Health");
			statsScript.currentFood = ES2.Load<float>(folder + "Food");
			statsScript.currentWater = ES2.Load<float>(folder + "Water");
			statsScript.lvl = ES2.Load<int>(folder + "Lvl");
			statsScript.currentExp = ES2.Load<float>(folder + "Exp");
			statsScript.expToLvl = ES2.Load<float>(folder + "ExpToLvl");

			continueBttn.SetActive(true);
			newGameWC.SetActive(true);
			newGameWOC.SetActive(false);
		}
		else
		{
			continueBttn.SetActive(false);
			newGameWC.SetActive(false);
			newGameWOC.SetActive(true);

			playerSlots[12].propID[0] = 11;
			playerSlots[12].propCond[0] = 100;
			playerSlots[12].quantity[0] = 1;
			playerSlots[12].maxStack[0] = 1;
			
			playerSlots[15].propID[0] = 16;
			playerSlots[15].propCond[0] = 0;
			playerSlots[15].quantity[0] = 5;
			playerSlots[15].maxStack[0] = 5;

			playerSlots[16].propID[0] = 35;
			playerSlots[16].propCond[0] = 0;
			playerSlots[16].quantity[0] = 5;
			playerSlots[16].maxStack[0] = 5;
			
			SaveSlots();
		}

		// READ SLOTS
		if (ES2.Exists(folder + "SlotsPropID"))
		{
			slotsPropID = ES2.LoadList<int>(folder + "SlotsPropID");
			slotsPropID.Resize(20);
			slotsPropCond = ES2.LoadList<int>(folder + "SlotsPropCond");
			slotsPropCond.Resize(20);
			slotsPropQuant = ES2.LoadList<int>(folder + "SlotsPropQuant");
			slotsPropQuant.Resize(20);
			slotsPropStack = ES2.LoadList<int>(folder + "SlotsPropStack");
			slotsPropStack.Resize(20);
			
			int i = 0;
			foreach (Pickable pickable in playerSlots)
			{
				playerSlots[i].propID[0] = slotsPropID[i];
				playerSlots[i].propCond[0] = slotsPropCond[i];
				playerSlots[i].quantity[0] = slotsPropQuant[i];
				playerSlots[i].maxStack[0] = slotsPropStack[i];
				i++;
			}
		}

		// FLOOR
		if (ES2.Exists(folder + "FloorsT"))
		{
			floorsT = ES2.LoadList<Transform>(folder + "FloorsT");
			floorsIds = ES2.LoadList<int>(folder + "FloorsIds");
			floorLastId = ES2.Load<int>(folder + "LastID");
			floorHealth = ES2.LoadList<float>(folder + "FloorsHP");
			loaded = true;
		}
		else
		{
			GameObject newFloor = Instantiate(prefabs[0]);
			newFloor.transform.position = new Vector3(transform.position.x, 1, transform.position.z);
			newFloor.transform.eulerAngles = new Vector3(0, 25, 0);
			floorsT.Add(newFloor.transform);
			floorsIds.Add(floorLastId);
			newFloor.GetComponent<Floor>().id = floorLastId;
			floorHealth.Add(newFloor.GetComponent<Floor>().health);
			floorLastId += 1;
		}
		// STAIRS
		if (ES2.Exists(folder + "StairsT"))
		{
			stairsT = ES2.LoadList<Transform>(folder + "StairsT");
			stairsF = ES2.LoadList<Floor>(folder + "StairsF");
			stairsIds = ES2.LoadList<int>(folder + "StairsIds");
			stairsPids = ES2.LoadList<int>(folder + "StairsPids");
		}
		// CEIL
		if (ES2.Exists(folder + "CeilsT"))
		{
			ceilsT = ES2.LoadList<Transform>(folder + "CeilsT");
			ceilsF = ES2.LoadList<Floor>(folder + "CeilsF");
			ceilsIds = ES2.LoadList<int>(folder + "CeilsIds");
			ceilsPids = ES2.LoadList<int>(folder + "CeilsPids");
		}
		// WALLS
		if (ES2.Exists(folder + "WallsT"))
		{
			wallsT = ES2.LoadList<Transform>(folder + "WallsT");
			wallsPids = ES2.LoadList<int>(folder + "WallsPids");

			if (ES2.Exists(folder + "WallTorches"))
			{
				hasTorches = ES2.LoadList<int>(folder + "WallTorches");
				torchActive = ES2.LoadList<int>(folder + "ActiveWallTorch");
				torchRTimer = ES2.LoadList<float>(folder + "WallTorchRTimer");
				torchLTimer = ES2.LoadList<float>(folder + "WallTorchLTimer");
			}
		}
		// FLOOR TORCHES
		if (ES2.Exists(folder + "FloorTorchT"))
		{
			floorTorchT = ES2.LoadList<Transform>(folder + "FloorTorchT");
			floorTorchPids = ES2.LoadList<int>(folder + "FloorTorchPIDs");
			floorTorchFat = ES2.LoadList<bool>(folder + "FloorTorchFat");
			floorTorchActive = ES2.LoadList<bool>(folder + "FloorTorchActive");
			floorTorchTimer = ES2.LoadList<float>(folder + "FloorTorchTimer");
		}
		// DOORS
		if (ES2.Exists(folder + "DoorsT"))
		{
			doorsT = ES2.LoadList<Transform>(folder + "DoorsT");
			doorsPids = ES2.LoadList<int>(folder + "DoorsPids");
		}
		// WINDOWS
		if (ES2.Exists(folder + "WindowsT"))
		{
			windowsT = ES2.LoadList<Transform>(folder + "WindowsT");
			windowsPids = ES2.LoadList<int>(folder + "WindowsPids");
		}
		// COLUMNS
		if (ES2.Exists(folder + "ColumnsT"))
		{
			columnsT = ES2.LoadList<Transform>(folder + "ColumnsT");
			columnsPids = ES2.LoadList<int>(folder + "ColumnsPids");
		}
		// SPIKES
		if (ES2.Exists(folder + "SpikesT"))
		{
			spikesT = ES2.LoadList<Transform>(folder + "SpikesT");
			spikesPids = ES2.LoadList<int>(folder + "SpikesPids");
		}
		// WATER MAKER
		if (ES2.Exists(folder + "WatermakerT"))
		{
			watermakerPids = ES2.LoadList<int>(folder + "WatermakerPids");
			watermakerT = ES2.LoadList<Transform>(folder + "WatermakerT");
			watermakerWood = ES2.LoadList<bool>(folder + "WatermakerWood");
			watermakerWater = ES2.LoadList<bool>(folder + "WatermakerWater");
			watermakerCup = ES2.LoadList<bool>(folder + "WatermakerCup");
			watermakerReady = ES2.LoadList<bool>(folder + "WatermakerReady");
			watermakerCupCond = ES2.LoadList<int>(folder + "WatermakerCupCond");
			watermakerTimer = ES2.LoadList<float>(folder + "WatermakerTimer");
		}

		// FURNACE
		if (ES2.Exists(folder + "FurnaceT"))
		{
			furnacePids = ES2.LoadList<int>(folder + "FurnacePids");
			furnaceT = ES2.LoadList<Transform>(folder + "FurnaceT");
			furnaceWood = ES2.LoadList<bool>(folder + "FurnaceWood");
			furnaceFood = ES2.LoadList<bool>(folder + "FurnaceFood");
			furnaceType = ES2.LoadList<int>(folder + "FurnaceType");
			furnaceTimer = ES2.LoadList<float>(folder + "FurnaceTimer");
			if (ES2.Exists(folder + "FurnaceFat"))
				furnaceFat = ES2.LoadList<bool>(folder + "FurnaceFat");
			else
			{
				foreach (Transform trans in furnaceT) furnaceFat.Add(false);
			}
		}

		// CHESTS
		if (ES2.Exists(folder + "ChestsT"))
		{
			chestsT = ES2.LoadList<Transform>(folder + "ChestsT");
			chestsPids = ES2.LoadList<int>(folder + "ChestsPIDs");
		}

		// PALM BOX
		if (ES2.Exists(folder + "PalmBoxT"))
		{
			palmBoxT = ES2.LoadList<Transform>(folder + "PalmBoxT");
			palmBoxPids = ES2.LoadList<int>(folder + "PalmBoxPids");
			palmBoxDirt = ES2.LoadList<bool>(folder + "PalmBoxDirt");
			palmBoxSeed = ES2.LoadList<bool>(folder + "PalmBoxSeed");
			palmBoxWet = ES2.LoadList<bool>(folder + "PalmBoxWet");
			palmBoxAnimTime = ES2.LoadList<float>(folder + "PalmBoxAnimTime");
		}
		
		// NETS
		if (ES2.Exists(folder + "NetT"))
		{
			netT = ES2.LoadList<Transform>(folder + "NetT");
			netPids = ES2.LoadList<int>(folder + "NetPids");
		}
		
		// HAND CRAFTING
		// BEDS
		if (ES2.Exists(folder + "BedsT"))
		{
			bedsT = ES2.LoadList<Transform>(folder + "BedsT");
			bedsPids = ES2.LoadList<int>(folder + "BedsPids");
		}
		
		// TABLES
		if (ES2.Exists(folder + "TablesT"))
		{
			tablesT = ES2.LoadList<Transform>(folder + "TablesT");
			tablesPids = ES2.LoadList<int>(folder + "TablesPids");
		}
	}
	
	public void SaveSlots()
	{
		int i = 0;
		foreach (Pickable pickable in playerSlots)
		{
			slotsPropID[i] = playerSlots[i].propID[0];
			slotsPropCond[i] = playerSlots[i].propCond[0];
			slotsPropQuant[i] = playerSlots[i].quantity[0];
			slotsPropStack[i] = playerSlots[i].maxStack[0];
			i++;
		}
		ES2.Save(slotsPropID, folder + "SlotsPropID");
		ES2.Save(slotsPropCond, folder + "SlotsPropCond");
		ES2.Save(slotsPropQuant, folder + "SlotsPropQuant");
		ES2.Save(slotsPropStack, folder + "SlotsPropStack");
	}

	void Start()
	{
		if (TutorialManager.isTutor)
			statsScript.TextsDisabler();

		if (ES2.Exists(folder + "PlayerSpawnPoint"))
			character.position = ES2.Load<Vector3>(folder + "PlayerSpawnPoint");
		// FLOOR SPAWNER
		if (floorsT.Count > 0 && loaded)
		{
			int i = 0;
			foreach (Transform floor in floorsT.ToArray())
			{
				GameObject go = Instantiate(prefabs[0]);
				go.transform.position = new Vector3(floorsT[i].position.x, 1, floorsT[i].position.z);
				go.transform.eulerAngles = new Vector3(0, 25, 0);
				floorsT[i] = go.transform;
				go.GetComponent<Floor>().health = floorHealth[i];
				go.GetComponent<Floor>().id = floorsIds[i];
				floorsIds[i] = go.GetComponent<Floor>().id;
				i++;
			}
		}

		// WALLS SPAWNER
		if (wallsT.Count > 0)
		{
			int i = 0;
			foreach (Transform wall in wallsT.ToArray())
			{
				GameObject go = Instantiate(prefabs[1]);
				int i2 = 0;
				foreach (int id in floorsIds)
				{
					if (id == wallsPids[i])
						go.transform.parent = floorsT[i2];
					i2++;
				}

				i2 = 0;
				foreach (int id in ceilsIds)
				{
					if (id == wallsPids[i])
						if (ceilsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = ceilsT[i2];
						else
						{
							SpawnCeils(i2);
							go.transform.parent = ceilsT[i2];
						}
					i2++;
				}

				i2 = 0;
				foreach (int id in stairsIds)
				{
					if (id == wallsPids[i])
						if (stairsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = stairsT[i2];
						else
						{
							SpawnStairs(i2);
							go.transform.parent = stairsT[i2];
						}
					i2++;
				}

				go.transform.localPosition = wallsT[i].position;
				go.transform.localRotation = wallsT[i].rotation;
				wallsT[i] = go.transform;

				WallTorchController wtc = wallsT[i].GetComponent<WallTorchController>();
				wtc.slm = this;
				wtc.wm = weatherMaster;
				if (ES2.Exists(folder + "WallTorches"))
				{
					wtc.hasTorches = hasTorches[i];
					wtc.activeTorch = torchActive[i];
					wtc.timerR = torchRTimer[i];
					wtc.timerL = torchLTimer[i];
				}
				else
				{
					hasTorches.Add(wtc.hasTorches);
					torchActive.Add(wtc.activeTorch);
					torchRTimer.Add(wtc.timerR);
					torchLTimer.Add(wtc.timerL);
				}

				wtc.Init();
				i++;
			}
		}

		// COLUMN SPAWNER
		if (columnsT.Count > 0)
		{
			int i = 0;
			foreach (Transform column in columnsT.ToArray())
			{
				GameObject go = Instantiate(prefabs[9]);
				int i2 = 0;
				foreach (int id in floorsIds)
				{
					if (id == columnsPids[i])
						go.transform.parent = floorsT[i2];
					i2++;
				}

				i2 = 0;
				foreach (int id in ceilsIds)
				{
					if (id == columnsPids[i])
						if (ceilsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = ceilsT[i2];
						else
						{
							SpawnCeils(i2);
							go.transform.parent = ceilsT[i2];
						}
					i2++;
				}

				i2 = 0;
				go.transform.localPosition = columnsT[i].position;
				go.transform.localRotation = columnsT[i].rotation;
				columnsT[i] = go.transform;
				i++;
			}
		}

		// SPIKES SPAWNER
		if (spikesT.Count > 0)
		{
			int i = 0;
			foreach (Transform spike in spikesT.ToArray())
			{
				GameObject go = Instantiate(prefabs[12]);
				int i2 = 0;
				foreach (int id in floorsIds)
				{
					if (id == spikesPids[i])
						go.transform.parent = floorsT[i2];
					i2++;
				}

				go.transform.localPosition = spikesT[i].position;
				go.transform.localRotation = spikesT[i].rotation;
				spikesT[i] = go.transform;
				i++;
			}
		}
		
		// NETS SPAWNER
		if (netT.Count > 0)
		{
			int i = 0;
			foreach (Transform net in netT.ToArray())
			{
				GameObject go = Instantiate(prefabs[15]);
				int i2 = 0;
				foreach (int id in floorsIds)
				{
					if (id == netPids[i])
						go.transform.parent = floorsT[i2];
					i2++;
				}

				go.transform.localPosition = netT[i].position;
				go.transform.localRotation = netT[i].rotation;
				netT[i] = go.transform;
				i++;
			}
		}

		// BEDS SPAWNER
		if (bedsT.Count > 0)
		{
			int i = 0;
			foreach (Transform bed in bedsT.ToArray())
			{
				GameObject go = Instantiate(prefabs[16]);
				int i2 = 0;
				foreach (int id in floorsIds)
				{
					if (id == bedsPids[i])
						go.transform.parent = floorsT[i2];
					i2++;
				}

				i2 = 0;
				foreach (int id in ceilsIds)
				{
					if (id == bedsPids[i])
						if (ceilsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = ceilsT[i2];
						else
						{
							SpawnCeils(i2);
							go.transform.parent = ceilsT[i2];
						}
					i2++;
				}
				i2 = 0;

				go.transform.localPosition = bedsT[i].position;
				go.transform.localRotation = bedsT[i].rotation;
				bedsT[i] = go.transform;
				i++;
			}
		}
		
		// TABLES SPAWNER
		if (tablesT.Count > 0)
		{
			int i = 0;
			foreach (Transform table in tablesT.ToArray())
			{
				GameObject go = Instantiate(prefabs[17]);
				int i2 = 0;
				foreach (int id in floorsIds)
				{
					if (id == tablesPids[i])
						go.transform.parent = floorsT[i2];
					i2++;
				}

				i2 = 0;
				foreach (int id in ceilsIds)
				{
					if (id == tablesPids[i])
						if (ceilsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = ceilsT[i2];
						else
						{
							SpawnCeils(i2);
							go.transform.parent = ceilsT[i2];
						}
					i2++;
				}
				i2 = 0;

				go.transform.localPosition = tablesT[i].position;
				go.transform.localRotation = tablesT[i].rotation;
				tablesT[i] = go.transform;
				i++;
			}
		}

		// DOORS SPAWNER
		if (doorsT.Count > 0)
		{
			int i = 0;
			foreach (Transform door in doorsT.ToArray())
			{
				GameObject go = Instantiate(prefabs[2]);
				int i2 = 0;
				foreach (int id in floorsIds)
				{
					if (id == doorsPids[i])
						go.transform.parent = floorsT[i2];
					i2++;
				}

				i2 = 0;
				foreach (int id in ceilsIds)
				{
					if (id == doorsPids[i])
						if (ceilsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = ceilsT[i2];
						else
						{
							SpawnCeils(i2);
							go.transform.parent = ceilsT[i2];
						}
					i2++;
				}

				i2 = 0;
				foreach (int id in stairsIds)
				{
					if (id == doorsPids[i])
						if (stairsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = stairsT[i2];
						else
						{
							SpawnStairs(i2);
							go.transform.parent = stairsT[i2];
						}
					i2++;
				}

				go.transform.localPosition = doorsT[i].position;
				go.transform.localRotation = doorsT[i].rotation;
				doorsT[i] = go.transform;
				i++;
			}
		}

		// WINDOWS SPAWNER
		if (windowsT.Count > 0)
		{
			int i = 0;
			foreach (Transform window in windowsT.ToArray())
			{
				GameObject go = Instantiate(prefabs[8]);
				int i2 = 0;
				foreach (int id in floorsIds)
				{
					if (id == windowsPids[i])
						go.transform.parent = floorsT[i2];
					i2++;
				}

				i2 = 0;
				foreach (int id in ceilsIds)
				{
					if (id == windowsPids[i])
						if (ceilsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = ceilsT[i2];
						else
						{
							SpawnCeils(i2);
							go.transform.parent = ceilsT[i2];
						}
					i2++;
				}

				i2 = 0;
				foreach (int id in stairsIds)
				{
					if (id == windowsPids[i])
						if (stairsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = stairsT[i2];
						else
						{
							SpawnStairs(i2);
							go.transform.parent = stairsT[i2];
						}
					i2++;
				}

				go.transform.localPosition = windowsT[i].position;
				go.transform.localRotation = windowsT[i].rotation;
				windowsT[i] = go.transform;
				i++;
			}
		}

		// WATER MAKER SPAWNER
		if (watermakerT.Count > 0)
		{
			int i = 0;
			foreach (Transform watMak in watermakerT.ToArray())
			{
				GameObject go = Instantiate(prefabs[5]);
				int i2 = 0;
				foreach (int id in floorsIds)
				{
					if (id == watermakerPids[i])
						go.transform.parent = floorsT[i2];
					i2++;
				}

				i2 = 0;
				foreach (int id in ceilsIds)
				{
					if (id == watermakerPids[i])
						if (ceilsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = ceilsT[i2];
						else
						{
							SpawnCeils(i2);
							go.transform.parent = ceilsT[i2];
						}
					i2++;
				}

				i2 = 0;
				foreach (int id in stairsIds)
				{
					if (id == watermakerPids[i])
						if (stairsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = stairsT[i2];
						else
						{
							SpawnStairs(i2);
							go.transform.parent = stairsT[i2];
						}
					i2++;
				}

				go.transform.localPosition = watermakerT[i].position;
				go.transform.localRotation = watermakerT[i].rotation;
				watermakerT[i] = go.transform;
				Transform trigger = go.transform.Find("Trigger");
				trigger.localEulerAngles = new Vector3(trigger.localEulerAngles.x, go.transform.localEulerAngles.y,
					trigger.localEulerAngles.z);
				WaterMaker wm = go.GetComponentInChildren<WaterMaker>();
				wm.timer = watermakerTimer[i];
				wm.gotWood = watermakerWood[i];
				wm.gotWater = watermakerWater[i];
				wm.gotCup = watermakerCup[i];
				wm.cupCond = watermakerCupCond[i];
				wm.ready = watermakerReady[i];
				wm.SetStuff();
				i++;
			}
		}

		// FURNACE SPAWNER
		if (furnaceT.Count > 0)
		{
			int i = 0;
			foreach (Transform furnace in furnaceT.ToArray())
			{
				GameObject go = Instantiate(prefabs[6]);
				int i2 = 0;
				foreach (int id in floorsIds)
				{
					if (id == furnacePids[i])
						go.transform.parent = floorsT[i2];
					i2++;
				}

				i2 = 0;
				foreach (int id in ceilsIds)
				{
					if (id == furnacePids[i])
						if (ceilsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = ceilsT[i2];
						else
						{
							SpawnCeils(i2);
							go.transform.parent = ceilsT[i2];
						}
					i2++;
				}

				i2 = 0;
				foreach (int id in stairsIds)
				{
					if (id == furnacePids[i])
						if (stairsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = stairsT[i2];
						else
						{
							SpawnStairs(i2);
							go.transform.parent = stairsT[i2];
						}
					i2++;
				}

				go.transform.localPosition = furnaceT[i].position;
				go.transform.localRotation = furnaceT[i].rotation;
				furnaceT[i] = go.transform;

				Transform trigger = go.transform.Find("Trigger");
				trigger.localEulerAngles = new Vector3(trigger.localEulerAngles.x, go.transform.localEulerAngles.y,
					trigger.localEulerAngles.z);
				FirePlace fp = go.GetComponentInChildren<FirePlace>();
				fp.timer = furnaceTimer[i];
				fp.gotWood = furnaceWood[i];
				fp.gotFood = furnaceFood[i];
				fp.gotFat = furnaceFat[i];
				fp.SetFood(furnaceType[i]);
				i++;
			}
		}

		// PALM BOX SPAWNER
		if (palmBoxT.Count > 0)
		{
			int i = 0;
			foreach (Transform palmBox in palmBoxT.ToArray())
			{
				GameObject go = Instantiate(prefabs[11]);
				int i2 = 0;
				foreach (int id in floorsIds)
				{
					if (id == palmBoxPids[i])
						go.transform.parent = floorsT[i2];
					i2++;
				}

				i2 = 0;
				foreach (int id in ceilsIds)
				{
					if (id == palmBoxPids[i])
						if (ceilsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = ceilsT[i2];
						else
						{
							SpawnCeils(i2);
							go.transform.parent = ceilsT[i2];
						}
					i2++;
				}

				i2 = 0;
				foreach (int id in stairsIds)
				{
					if (id == palmBoxPids[i])
						if (stairsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = stairsT[i2];
						else
						{
							SpawnStairs(i2);
							go.transform.parent = stairsT[i2];
						}
					i2++;
				}

				go.transform.localPosition = palmBoxT[i].position;
				go.transform.localRotation = palmBoxT[i].rotation;
				palmBoxT[i] = go.transform;
				PalmBox pb = go.transform.Find("Box").GetComponent<PalmBox>();
				pb.gotDirt = palmBoxDirt[i];
				pb.gotSeeds = palmBoxSeed[i];
				pb.wet = palmBoxWet[i];
				pb.currAnimTime = palmBoxAnimTime[i];
				pb.parentId = palmBoxPids[i];
				pb.Load();

				i++;
			}
		}

		// FLOOR TORCH SPAWNER
		if (floorTorchT.Count > 0)
		{
			int i = 0;
			foreach (Transform trans in floorTorchT.ToArray())
			{
				GameObject go = Instantiate(prefabs[14]);
				int i2 = 0;
				foreach (int id in floorsIds)
				{
					if (id == floorTorchPids[i])
						go.transform.parent = floorsT[i2];
					i2++;
				}

				i2 = 0;
				foreach (int id in ceilsIds)
				{
					if (id == floorTorchPids[i])
						if (ceilsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = ceilsT[i2];
						else
						{
							SpawnCeils(i2);
							go.transform.parent = ceilsT[i2];
						}
					i2++;
				}

				i2 = 0;
				foreach (int id in stairsIds)
				{
					if (id == floorTorchPids[i])
						if (stairsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = stairsT[i2];
						else
						{
							SpawnStairs(i2);
							go.transform.parent = stairsT[i2];
						}
					i2++;
				}

				go.transform.localPosition = floorTorchT[i].position;
				go.transform.localRotation = floorTorchT[i].rotation;
				floorTorchT[i] = go.transform;

				FloorTorch ft = go.GetComponent<FloorTorch>();
				ft.gotFat = floorTorchFat[i];
				ft.isActive = floorTorchActive[i];
				ft.timer = floorTorchTimer[i];
				ft.slm = this;
				ft.wm = weatherMaster;
				ft.Init();

				i++;
			}
		}

		// CHESTS SPAWNER
		if (chestsT.Count > 0)
		{
			int i = 0;
			foreach (Transform chest in chestsT.ToArray())
			{
				GameObject go = Instantiate(prefabs[7]);
				int i2 = 0;
				foreach (int id in floorsIds)
				{
					if (id == chestsPids[i])
						go.transform.parent = floorsT[i2];
					i2++;
				}

				i2 = 0;
				foreach (int id in ceilsIds)
				{
					if (id == chestsPids[i])
						if (ceilsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = ceilsT[i2];
						else
						{
							SpawnCeils(i2);
							go.transform.parent = ceilsT[i2];
						}
					i2++;
				}

				i2 = 0;
				foreach (int id in stairsIds)
				{
					if (id == chestsPids[i])
						if (stairsT[i2].name != "Easy Save 2 Loaded Component")
							go.transform.parent = stairsT[i2];
						else
						{
							SpawnStairs(i2);
							go.transform.parent = stairsT[i2];
						}
					i2++;
				}

				go.transform.localPosition = chestsT[i].position;
				go.transform.localRotation = chestsT[i].rotation;
				chestsT[i] = go.transform;
				Transform trigger = go.transform.Find("Trigger");
				trigger.localEulerAngles = new Vector3(trigger.localEulerAngles.x, go.transform.localEulerAngles.y,
					trigger.localEulerAngles.z);
				Chest chestScript = go.GetComponentInChildren<Chest>();
				chestScript.chestId = chestsPids[i];
				chestScript.LoadData();

				i++;
			}
		}

		// STAIRS SPAWNER
		if (stairsT.Count > 0)
		{
			int i = 0;
			foreach (Transform stairs in stairsT.ToArray())
				if (stairs.gameObject.name == "Easy Save 2 Loaded Component")
				{
					GameObject go = Instantiate(prefabs[3]);
					int i2 = 0;
					foreach (int id in floorsIds)
					{
						if (id == stairsPids[i])
							go.transform.parent = floorsT[i2];
						i2++;
					}

					i2 = 0;
					foreach (int id in ceilsIds)
					{
						if (id == stairsPids[i])
							if (ceilsT[i2].name != "Easy Save 2 Loaded Component")
								go.transform.parent = ceilsT[i2];
							else
							{
								SpawnCeils(i2);
								go.transform.parent = ceilsT[i2];
							}
						i2++;
					}

					i2 = 0;
					foreach (int id in stairsIds)
					{
						if (id == stairsPids[i])
							if (stairsT[i2].name != "Easy Save 2 Loaded Component")
								go.transform.parent = stairsT[i2];
							else
							{
								SpawnStairs(i2);
								go.transform.parent = stairsT[i2];
							}
						i2++;
					}

					go.transform.localPosition = stairsT[i].position;
					go.transform.localRotation = stairsT[i].rotation;
					stairsT[i] = go.transform;
					stairsF[i] = go.GetComponent<Floor>();
					go.GetComponent<Floor>().id = stairsIds[i];
					stairsIds[i] = go.GetComponent<Floor>().id;
					i++;
				}
				else
					i++;
		}

		// CEIL SPAWNER
		if (ceilsT.Count > 0)
		{
			int i = 0;
			foreach (Transform ceil in ceilsT.ToArray())
				if (ceil.gameObject.name == "Easy Save 2 Loaded Component")
				{
					GameObject go = Instantiate(prefabs[4]);
					int i2 = 0;
					foreach (int id in floorsIds)
					{
						if (id == ceilsPids[i])
							go.transform.parent = floorsT[i2];
						i2++;
					}

					i2 = 0;
					foreach (int id in ceilsIds)
					{
						if (id == ceilsPids[i])
							if (ceilsT[i2].name != "Easy Save 2 Loaded Component")
								go.transform.parent = ceilsT[i2];
							else
							{
								SpawnCeils(i2);
								go.transform.parent = ceilsT[i2];
							}
						i2++;
					}

					i2 = 0;
					foreach (int id in stairsIds)
					{
						if (id == ceilsPids[i])
							if (stairsT[i2].name != "Easy Save 2 Loaded Component")
								go.transform.parent = stairsT[i2];
							else
							{
								SpawnStairs(i2);
								go.transform.parent = stairsT[i2];
							}
						i2++;
					}

					go.transform.localPosition = ceilsT[i].position;
					go.transform.localRotation = ceilsT[i].rotation;
					ceilsT[i] = go.transform;
					ceilsF[i] = go.GetComponent<Floor>();
					go.GetComponent<Floor>().id = ceilsIds[i];
					ceilsIds[i] = go.GetComponent<Floor>().id;
					i++;
				}
				else
					i++;
		}

		GameObject[] mLoadTest = FindObjectsOfType<GameObject>();
		foreach (GameObject loadComponent in mLoadTest)
			if (loadComponent.name == "Easy Save 2 Loaded Component")
				DestroyImmediate(loadComponent);
	}

	void SpawnStairs(int index)
	{
		GameObject go = Instantiate(prefabs[3]);
		int i = 0;
		foreach (int id in floorsIds)
		{
			if (id == stairsPids[index])
				go.transform.parent = floorsT[i];
			i++;
		}

		i = 0;
		foreach (int id in ceilsIds)
		{
			if (id == stairsPids[index])
				if (ceilsT[i].name != "Easy Save 2 Loaded Component")
					go.transform.parent = ceilsT[i];
				else
				{
					SpawnCeils(i);
					go.transform.parent = ceilsT[i];
				}
			i++;
		}

		i = 0;
		foreach (int id in stairsIds)
		{
			if (id == stairsPids[index])
				if (stairsT[i].name != "Easy Save 2 Loaded Component")
					go.transform.parent = stairsT[i];
				else
				{
					SpawnStairs(i);
					go.transform.parent = stairsT[i];
				}
			i++;
		}

		go.transform.localPosition = stairsT[index].position;
		go.transform.localRotation = stairsT[index].rotation;
		stairsT[index] = go.transform;
		stairsF[index] = go.GetComponent<Floor>();
		go.GetComponent<Floor>().id = stairsIds[index];
	}

	void SpawnCeils(int index)
	{
		GameObject go = Instantiate(prefabs[4]);
		int i = 0;
		foreach (int id in floorsIds)
		{
			if (id == ceilsPids[index])
				go.transform.parent = floorsT[i];
			i++;
		}

		i = 0;
		foreach (int id in ceilsIds)
		{
			if (id == ceilsPids[index])
				if (ceilsT[i].name != "Easy Save 2 Loaded Component")
					go.transform.parent = ceilsT[i];
				else
				{
					SpawnCeils(i);
					go.transform.parent = ceilsT[i];
				}
			i++;
		}

		i = 0;
		foreach (int id in stairsIds)
		{
			if (id == ceilsPids[index])
				if (stairsT[i].name != "Easy Save 2 Loaded Component")
					go.transform.parent = stairsT[i];
				else
				{
					SpawnStairs(i);
					go.transform.parent = stairsT[i];
				}
			i++;
		}

		go.transform.localPosition = ceilsT[index].position;
		go.transform.localRotation = ceilsT[index].rotation;
		ceilsT[index] = go.transform;
		ceilsF[index] = go.GetComponent<Floor>();
		go.GetComponent<Floor>().id = ceilsIds[index];
	}

	// ADD NEW SOMETHING
	public void AddNewBuildable(int id, Transform trans)
	{
		statsScript.AddExp(4);

		switch (id)
		{
			case 0: // FLOOR
				floorsT.Add(trans);
				floorsIds.Add(floorLastId);
				trans.GetComponent<Floor>().id = floorLastId;
				floorHealth.Add(trans.GetComponent<Floor>().health);
				floorLastId += 1;
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> { { "Floors", "" } });
				if (TutorialManager.floor)
					TutorialManager.floor = false;
				break;

			case 1: // WALLS
				wallsT.Add(trans);
				wallsPids.Add(trans.parent.GetComponent<Floor>().id);
				WallTorchController wtc = trans.GetComponent<WallTorchController>();
				hasTorches.Add(wtc.hasTorches);
				torchActive.Add(wtc.activeTorch);
				torchRTimer.Add(wtc.timerR);
				torchLTimer.Add(wtc.timerL);
				wtc.slm = this;
				wtc.wm = weatherMaster;
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> { { "Walls", "" } });
				break;

			case 2: // DOORS
				doorsT.Add(trans);
				doorsPids.Add(trans.parent.GetComponent<Floor>().id);
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> {{"Doors", ""}});
				break;

			case 3: // STAIRS
				stairsT.Add(trans);
				stairsF.Add(trans.GetComponent<Floor>());
				stairsIds.Add(floorLastId);
				trans.GetComponent<Floor>().id = floorLastId;
				stairsPids.Add(trans.parent.GetComponent<Floor>().id);
				floorLastId += 1;
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> { { "Stairs", "" } });
				break;

			case 4: // CEIL
				ceilsT.Add(trans);
				ceilsF.Add(trans.GetComponent<Floor>());
				ceilsIds.Add(floorLastId);
				trans.GetComponent<Floor>().id = floorLastId;
				ceilsPids.Add(trans.parent.GetComponent<Floor>().id);
				floorLastId += 1;
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> { { "Ceils", "" } });
				break;

			case 5: // WATER MAKER
				WaterMaker watMak = trans.GetComponentInChildren<WaterMaker>();
				watermakerT.Add(trans);
				watermakerPids.Add(trans.parent.GetComponent<Floor>().id);
				watermakerWood.Add(watMak.gotWood);
				watermakerWater.Add(watMak.gotWater);
				watermakerCup.Add(watMak.gotCup);
				watermakerCupCond.Add(watMak.cupCond);
				watermakerTimer.Add(watMak.timer);
				watermakerReady.Add(watMak.ready);
				Transform trigger = trans.Find("Trigger");
				trigger.localEulerAngles = new Vector3(trigger.localEulerAngles.x, trans.localEulerAngles.y, trigger.localEulerAngles.z);
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> { { "Watermakers", "" } });
				if (TutorialManager.waterMaker)
					TutorialManager.waterMaker = false;
				break;

			case 6: // FURNACE
				FirePlace fp = trans.GetComponentInChildren<FirePlace>();
				furnaceT.Add(trans);
				furnacePids.Add(trans.parent.GetComponent<Floor>().id);
				furnaceWood.Add(fp.gotWood);
				furnaceFood.Add(fp.gotFood);
				furnaceType.Add(fp.foodType);
				furnaceTimer.Add(fp.timer);
				furnaceFat.Add(fp.gotFat);

				Transform t = trans.Find("Trigger");
				t.localEulerAngles = new Vector3(
					t.localEulerAngles.x,
					trans.localEulerAngles.y,
					t.localEulerAngles.z);
				
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> { { "Furnaces", "" } });
				if (TutorialManager.firePlace)
					TutorialManager.firePlace = false;
				break;

			case 7: // CHEST
				chestsT.Add(trans);
				chestsPids.Add(trans.parent.GetComponent<Floor>().id);
				trans.GetComponentInChildren<Chest>().chestId = trans.parent.GetComponent<Floor>().id;
				trigger = trans.Find("Trigger");
				trigger.localEulerAngles = new Vector3(trigger.localEulerAngles.x, trans.localEulerAngles.y,
					trigger.localEulerAngles.z);
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> { { "Chests", "" } });
				break;

			case 8: // WINDOW
				windowsT.Add(trans);
				windowsPids.Add(trans.parent.GetComponent<Floor>().id);
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> { { "Windows", "" } });
				break;

			case 9: // COLUMN
				columnsT.Add(trans);
				columnsPids.Add(trans.parent.GetComponent<Floor>().id);
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> { { "Columns", "" } });
				break;

			case 11: // PALM BOX
				palmBoxT.Add(trans);
				palmBoxPids.Add(trans.parent.GetComponent<Floor>().id);
				PalmBox pb = trans.Find("Box").GetComponent<PalmBox>();
				pb.parentId = trans.parent.GetComponent<Floor>().id;
				palmBoxDirt.Add(pb.gotDirt);
				palmBoxSeed.Add(pb.gotSeeds);
				palmBoxWet.Add(pb.wet);
				palmBoxAnimTime.Add(pb.currAnimTime);
				trans.Find("Box").GetComponent<PalmBox>().Load();
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> {{"PalmBoxes", ""}});
				break;

			case 12: // SPIKES
				spikesT.Add(trans);
				spikesPids.Add(trans.parent.GetComponent<Floor>().id);
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> { { "Spikes", "" } });
				break;

			case 14: // FLOOR TORCH
				floorTorchT.Add(trans);
				floorTorchPids.Add(trans.parent.GetComponent<Floor>().id);
				FloorTorch ft = trans.GetComponent<FloorTorch>();
				floorTorchFat.Add(ft.gotFat);
				floorTorchActive.Add(ft.isActive);
				floorTorchTimer.Add(ft.timer);
				ft.slm = this;
				ft.wm = weatherMaster;
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> { { "FloorTorch", "" } });
				break;

			case 15: // RESOURCE NET
				netT.Add(trans);
				netPids.Add(trans.parent.GetComponent<Floor>().id);
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> {{"ResourceNet", ""}});
				break;

			case 16: // BED
				bedsT.Add(trans);
				bedsPids.Add(trans.parent.GetComponent<Floor>().id);
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> { { "Bed", "" } });
				break;

			case 17: // Table
				tablesT.Add(trans);
				tablesPids.Add(trans.parent.GetComponent<Floor>().id);
				AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object> { { "Table", "" } });
				break;
		}
	}

	IEnumerator CheckSupports()
	{
		GameObject[] ceils = GameObject.FindGameObjectsWithTag("Ceil");
		while (checkSupports)
		{
			foreach (GameObject go in ceils)
			{
				if (go) go.GetComponent<Floor>().CheckSupport();
				yield return new WaitForSeconds(.01f);
			}

			checkSupports = false;
		}
	}

	public void RemoveBuildable(GameObject go)
	{
		FMODEventInstance_destroy.start();
		FMODEventInstance_destroy.set3DAttributes
			(FMODUnity.RuntimeUtils.To3DAttributes(go));
		DestroyImmediate(go);

		// DESTROY FLOOR
		for (int i = 0; i < floorsIds.Count; i++)
		{
			if (floorsT[i]) continue;
			floorsT.RemoveAt(i);
			floorHealth.RemoveAt(i);
			floorsIds.RemoveAt(i);
			i--;
			checkSupports = true;
			Save(0);
		}

		// DESTROY STAIRS
		for (int i = 0; i < stairsIds.Count; i++)
		{
			if (!stairsT[i])
			{
				stairsT.RemoveAt(i);
				stairsF.RemoveAt(i);
				stairsIds.RemoveAt(i);
				stairsPids.RemoveAt(i);
				i--;
				checkSupports = true;
			}

			if (i == stairsIds.Count - 1)
				Save(3);
		}

		// DESTROY CEILS
		for (int i = 0; i < ceilsIds.Count; i++)
		{
			if (!ceilsT[i])
			{
				ceilsT.RemoveAt(i);
				ceilsF.RemoveAt(i);
				ceilsIds.RemoveAt(i);
				ceilsPids.RemoveAt(i);
				i--;
				checkSupports = true;
			}

			if (i == ceilsIds.Count - 1)
				Save(4);
		}

		// DESTROY WALLS
		for (int i = 0; i < wallsPids.Count; i++)
		{
			if (!wallsT[i])
			{
				wallsPids.RemoveAt(i);
				wallsT.RemoveAt(i);
				hasTorches.RemoveAt(i);
				torchActive.RemoveAt(i);
				torchRTimer.RemoveAt(i);
				torchLTimer.RemoveAt(i);
				i--;
				checkSupports = true;
			}

			if (i == wallsPids.Count - 1)
				Save(1);
		}

		// DESTROY COLUMNS
		for (int i = 0; i < columnsPids.Count; i++)
		{
			if (!columnsT[i])
			{
				columnsPids.RemoveAt(i);
				columnsT.RemoveAt(i);
				i--;
				checkSupports = true;
			}

			if (i == columnsPids.Count - 1)
				Save(9);
		}

		// DESTROY SPIKES
		for (int i = 0; i < spikesPids.Count; i++)
		{
			if (!spikesT[i])
			{
				spikesPids.RemoveAt(i);
				spikesT.RemoveAt(i);
				i--;
			}

			if (i == spikesPids.Count - 1)
				Save(12);
		}

		// DESTROY DOORS
		for (int i = 0; i < doorsPids.Count; i++)
		{
			if (!doorsT[i])
			{
				doorsPids.RemoveAt(i);
				doorsT.RemoveAt(i);
				i--;
				checkSupports = true;
			}

			if (i == doorsPids.Count - 1)
				Save(2);
		}

		// DESTROY WINDOWS
		for (int i = 0; i < windowsPids.Count; i++)
		{
			if (!windowsT[i])
			{
				windowsPids.RemoveAt(i);
				windowsT.RemoveAt(i);
				i--;
				checkSupports = true;
			}

			if (i == windowsPids.Count - 1)
				Save(8);
		}

		// DESTROY FURNACE
		for (int i = 0; i < furnaceT.Count; i++)
		{
			if (!furnaceT[i])
			{
				furnaceT.RemoveAt(i);
				furnacePids.RemoveAt(i);
				furnaceWood.RemoveAt(i);
				furnaceFood.RemoveAt(i);
				furnaceType.RemoveAt(i);
				furnaceTimer.RemoveAt(i);
				furnaceFat.RemoveAt(i);
				i--;
			}

			if (i == furnaceT.Count - 1)
				Save(6);
		}

		// DESTROY FLOOR TORCHES
		for (int i = 0; i < floorTorchT.Count; i++)
		{
			if (!floorTorchT[i])
			{
				floorTorchT.RemoveAt(i);
				floorTorchPids.RemoveAt(i);
				floorTorchFat.RemoveAt(i);
				floorTorchActive.RemoveAt(i);
				floorTorchTimer.RemoveAt(i);
				i--;
			}

			if (i == floorTorchT.Count - 1)
				Save(14);
		}

		// DESTROY CHESTS
		for (int i = 0; i < chestsT.Count; i++)
		{
			if (!chestsT[i])
			{
				chestsT.RemoveAt(i);
				chestsPids.RemoveAt(i);
				i--;
			}

			if (i == chestsT.Count - 1)
				Save(7);
		}

		// DESTROY NETS
		for (int i = 0; i < netT.Count; i++)
		{
			if (!netT[i])
			{
				netT.RemoveAt(i);
				netPids.RemoveAt(i);
				i--;
			}

			if (i == netT.Count - 1)
				Save(15);
		}
		
		// DESTROY BED
		for (int i = 0; i < bedsT.Count; i++)
		{
			if (!bedsT[i])
			{
				bedsT.RemoveAt(i);
				bedsPids.RemoveAt(i);
				i--;
			}

			if (i == bedsT.Count - 1)
				Save(16);
		}
		
		// DESTROY TABLE
		for (int i = 0; i < tablesT.Count; i++)
		{
			if (!tablesT[i])
			{
				tablesT.RemoveAt(i);
				tablesPids.RemoveAt(i);
				i--;
			}

			if (i == tablesT.Count - 1)
				Save(17);
		}

		// DESTROY PALMBOXES
		for (int i = 0; i < palmBoxT.Count; i++)
		{
			if (!palmBoxT[i])
			{
				ES2.Delete(folder + palmBoxPids[i] + "_WetTimer");
				ES2.Delete(folder + palmBoxPids[i] + "_Nut_1_Size");
				ES2.Delete(folder + palmBoxPids[i] + "_Nut_2_Size");
				ES2.Delete(folder + palmBoxPids[i] + "_Nut_3_Size");
				palmBoxT.RemoveAt(i);
				palmBoxPids.RemoveAt(i);
				palmBoxDirt.RemoveAt(i);
				palmBoxSeed.RemoveAt(i);
				palmBoxWet.RemoveAt(i);
				palmBoxAnimTime.RemoveAt(i);
				i--;
			}

			if (i == palmBoxT.Count - 1)
				Save(11);
		}

		// DESTROY WATERMAKERS
		for (int i = 0; i < watermakerT.Count; i++)
		{
			if (!watermakerT[i])
			{
				watermakerT.RemoveAt(i);
				watermakerPids.RemoveAt(i);
				watermakerWood.RemoveAt(i);
				watermakerWater.RemoveAt(i);
				watermakerCup.RemoveAt(i);
				watermakerCupCond.RemoveAt(i);
				watermakerTimer.RemoveAt(i);
				watermakerReady.RemoveAt(i);
				i--;
			}

			if (i == watermakerT.Count - 1)
				Save(5);
		}

		StartCoroutine(CheckSupports());
	}

	// SAVE SOMETHIG
	public void Save(int id)
	{
		SaveCharStats();
		SaveSlots();
		switch (id)
		{
			case 777: // Slots
				ES2.Save(slotsPropID, folder + "SlotsPropID");
				ES2.Save(slotsPropCond, folder + "SlotsPropCond");
				ES2.Save(slotsPropQuant, folder + "SlotsPropQuant");
				ES2.Save(slotsPropStack, folder + "SlotsPropStack");
				break;

			case 5: // WATERMAKER
				WatermakersUpdate();
				ES2.Save(watermakerT, folder + "WatermakerT");
				ES2.Save(watermakerPids, folder + "WatermakerPids");
				ES2.Save(watermakerWood, folder + "WatermakerWood");
				ES2.Save(watermakerWater, folder + "WatermakerWater");
				ES2.Save(watermakerCup, folder + "WatermakerCup");
				ES2.Save(watermakerCupCond, folder + "WatermakerCupCond");
				ES2.Save(watermakerTimer, folder + "WatermakerTimer");
				ES2.Save(watermakerReady, folder + "WatermakerReady");
				break;

			case 6: // FURNACE
				FurnacesUpdate();
				ES2.Save(furnacePids, folder + "FurnacePids");
				ES2.Save(furnaceT, folder + "FurnaceT");
				ES2.Save(furnaceWood, folder + "FurnaceWood");
				ES2.Save(furnaceFood, folder + "FurnaceFood");
				ES2.Save(furnaceType, folder + "FurnaceType");
				ES2.Save(furnaceTimer, folder + "FurnaceTimer");
				ES2.Save(furnaceFat, folder + "FurnaceFat");
				break;

			case 7: // CHESTS
				ES2.Save(chestsT, folder + "ChestsT");
				ES2.Save(chestsPids, folder + "ChestsPIDs");
				break;

			case 15: // NETS
				ES2.Save(netT, folder + "NetT");
				ES2.Save(netPids, folder + "NetPids");
				break;

			case 16: // BED
				ES2.Save(bedsT, folder + "BedsT");
				ES2.Save(bedsPids, folder + "BedsPids");
				break;

			case 17: // Table
				ES2.Save(tablesT, folder + "TablesT");
				ES2.Save(tablesPids, folder + "TablesPids");
				break;

			case 11: // Palm Boxes
				UpdatePalmBox();
				ES2.Save(palmBoxT, folder + "PalmBoxT");
				ES2.Save(palmBoxPids, folder + "PalmBoxPids");
				ES2.Save(palmBoxDirt, folder + "PalmBoxDirt");
				ES2.Save(palmBoxSeed, folder + "PalmBoxSeed");
				ES2.Save(palmBoxWet, folder + "PalmBoxWet");
				ES2.Save(palmBoxAnimTime, folder + "PalmBoxAnimTime");
				break;

			case 0: // FLOOR
				UpdateFloorHP();
				ES2.Save(floorLastId, folder + "LastID");
				ES2.Save(floorsT, folder + "FloorsT");
				ES2.Save(floorsIds, folder + "FloorsIds");
				ES2.Save(floorHealth, folder + "FloorsHP");
				break;

			case 1: // WALL
				TorchUpdate();
				ES2.Save(wallsT, folder + "WallsT");
				ES2.Save(wallsPids, folder + "WallsPids");
				ES2.Save(hasTorches, folder + "WallTorches");
				ES2.Save(torchActive, folder + "ActiveWallTorch");
				ES2.Save(torchRTimer, folder + "WallTorchRTimer");
				ES2.Save(torchLTimer, folder + "WallTorchLTimer");
				break;

			case 2: // DOORS
				ES2.Save(doorsT, folder + "DoorsT");
				ES2.Save(doorsPids, folder + "DoorsPids");
				break;

			case 8: // WINDOWS
				ES2.Save(windowsT, folder + "WindowsT");
				ES2.Save(windowsPids, folder + "WindowsPids");
				break;

			case 9: // COLUMNS
				ES2.Save(columnsT, folder + "ColumnsT");
				ES2.Save(columnsPids, folder + "ColumnsPids");
				break;

			case 4: // CEIL
				ES2.Save(ceilsT, folder + "CeilsT");
				ES2.Save(ceilsF, folder + "CeilsF");
				ES2.Save(ceilsIds, folder + "CeilsIds");
				ES2.Save(ceilsPids, folder + "CeilsPids");
				break;

			case 3: // STAIR
				ES2.Save(stairsT, folder + "StairsT");
				ES2.Save(stairsF, folder + "StairsF");
				ES2.Save(stairsIds, folder + "StairsIds");
				ES2.Save(stairsPids, folder + "StairsPids");
				break;

			case 12: // SPIKES
				ES2.Save(spikesT, folder + "SpikesT");
				ES2.Save(spikesPids, folder + "SpikesPids");
				break;

			case 14: // FLOOR TORCHES
				FloorTorchUpdate();
				ES2.Save(floorTorchT, folder + "FloorTorchT");
				ES2.Save(floorTorchPids, folder + "FloorTorchPIDs");
				ES2.Save(floorTorchFat, folder + "FloorTorchFat");
				ES2.Save(floorTorchActive, folder + "FloorTorchActive");
				ES2.Save(floorTorchTimer, folder + "FloorTorchTimer");
				break;
		}
	}

	#if UNITY_ANDROID && !UNITY_EDITOR
	public void OnApplicationPause(bool pause)
	{
		if (pause) SaveAll();
	}
	#endif
	
	#if UNITY_STANDALONE_WIN && !UNITY_EDITOR
	public void OnApplicationQuit()
	{
		SaveAll();
	}
	#endif

	void SaveAll()
	{
		SaveCharStats();
		SaveSlots();
		ES2.Save(slotsPropID, folder + "SlotsPropID");
		ES2.Save(slotsPropCond, folder + "SlotsPropCond");
		ES2.Save(slotsPropQuant, folder + "SlotsPropQuant");
		ES2.Save(slotsPropStack, folder + "SlotsPropStack");

		// WATERMAKER
		WatermakersUpdate();
		ES2.Save(watermakerT, folder + "WatermakerT");
		ES2.Save(watermakerPids, folder + "WatermakerPids");
		ES2.Save(watermakerWood, folder + "WatermakerWood");
		ES2.Save(watermakerWater, folder + "WatermakerWater");
		ES2.Save(watermakerCup, folder + "WatermakerCup");
		ES2.Save(watermakerCupCond, folder + "WatermakerCupCond");
		ES2.Save(watermakerTimer, folder + "WatermakerTimer");
		ES2.Save(watermakerReady, folder + "WatermakerReady");

		// FURNACE
		FurnacesUpdate();
		ES2.Save(furnacePids, folder + "FurnacePids");
		ES2.Save(furnaceT, folder + "FurnaceT");
		ES2.Save(furnaceWood, folder + "FurnaceWood");
		ES2.Save(furnaceFood, folder + "FurnaceFood");
		ES2.Save(furnaceType, folder + "FurnaceType");
		ES2.Save(furnaceTimer, folder + "FurnaceTimer");
		ES2.Save(furnaceFat, folder + "FurnaceFat");

		// CHESTS
		ES2.Save(chestsT, folder + "ChestsT");
		ES2.Save(chestsPids, folder + "ChestsPIDs");

		// NETS
		ES2.Save(netT, folder + "NetT");
		ES2.Save(netPids, folder + "NetPids");
		
		// BEDS
		ES2.Save(bedsT, folder + "BedsT");
		ES2.Save(bedsPids, folder + "BedsPids");
		
		// TABLES
		ES2.Save(tablesT, folder + "TablesT");
		ES2.Save(tablesPids, folder + "TablesPids");

		// FLOOR
		ES2.Save(floorLastId, folder + "LastID");
		UpdateFloorHP();
		ES2.Save(floorsT, folder + "FloorsT");
		ES2.Save(floorsIds, folder + "FloorsIds");
		ES2.Save(floorHealth, folder + "FloorsHP");

		// WALL
		TorchUpdate();
		ES2.Save(wallsT, folder + "WallsT");
		ES2.Save(wallsPids, folder + "WallsPids");
		ES2.Save(hasTorches, folder + "WallTorches");
		ES2.Save(torchActive, folder + "ActiveWallTorch");
		ES2.Save(torchRTimer, folder + "WallTorchRTimer");
		ES2.Save(torchLTimer, folder + "WallTorchLTimer");

		// FLOOR TORCHES
		FloorTorchUpdate();
		ES2.Save(floorTorchT, folder + "FloorTorchT");
		ES2.Save(floorTorchPids, folder + "FloorTorchPIDs");
		ES2.Save(floorTorchFat, folder + "FloorTorchFat");
		ES2.Save(floorTorchActive, folder + "FloorTorchActive");
		ES2.Save(floorTorchTimer, folder + "FloorTorchTimer");

		// DOORS
		ES2.Save(doorsT, folder + "DoorsT");
		ES2.Save(doorsPids, folder + "DoorsPids");

		// WINDOWS
		ES2.Save(windowsT, folder + "WindowsT");
		ES2.Save(windowsPids, folder + "WindowsPids");

		// COLUMNS
		ES2.Save(columnsT, folder + "ColumnsT");
		ES2.Save(columnsPids, folder + "ColumnsPids");

		// SPIKES
		ES2.Save(spikesT, folder + "SpikesT");
		ES2.Save(spikesPids, folder + "SpikesPids");

		// CEIL
		ES2.Save(ceilsT, folder + "CeilsT");
		ES2.Save(ceilsF, folder + "CeilsF");
		ES2.Save(ceilsIds, folder + "CeilsIds");
		ES2.Save(ceilsPids, folder + "CeilsPids");

		// STAIR
		ES2.Save(stairsT, folder + "StairsT");
		ES2.Save(stairsF, folder + "StairsF");
		ES2.Save(stairsIds, folder + "StairsIds");
		ES2.Save(stairsPids, folder + "StairsPids");
		
		UpdatePalmBox();
		ES2.Save(palmBoxT, folder + "PalmBoxT");
		ES2.Save(palmBoxPids, folder + "PalmBoxPids");
		ES2.Save(palmBoxDirt, folder + "PalmBoxDirt");
		ES2.Save(palmBoxSeed, folder + "PalmBoxSeed");
		ES2.Save(palmBoxWet, folder + "PalmBoxWet");
		ES2.Save(palmBoxAnimTime, folder + "PalmBoxAnimTime");
		
		ES2.Save(character.position, folder + "PlayerSpawnPoint");

		Debug.Log("GAME SAVED");
	}

	public void TorchUpdate()
	{
		int i = 0;
		foreach (Transform wall in wallsT)
		{
			if (wall.name != "Easy Save 2 Loaded Component")
			{
				WallTorchController wtc = wall.GetComponent<WallTorchController>();
				hasTorches[i] = wtc.hasTorches;
				torchActive[i] = wtc.activeTorch;
				torchRTimer[i] = wtc.timerR;
				torchLTimer[i] = wtc.timerL;
			}
			i++;
		}
	}

	void FloorTorchUpdate()
	{
		int i = 0;
		foreach (Transform trans in floorTorchT)
		{
			if (trans.name != "Easy Save 2 Loaded Component")
			{
				FloorTorch ft = trans.GetComponent<FloorTorch>();
				floorTorchFat[i] = ft.gotFat;
				floorTorchActive[i] = ft.isActive;
				floorTorchTimer[i] = ft.timer;
			}
			i++;
		}
	}

	public void FurnacesUpdate()
	{
		int i = 0;
		foreach (Transform furnace in furnaceT)
		{
			if (furnace.name != "Easy Save 2 Loaded Component")
			{
				FirePlace fp = furnace.GetComponentInChildren<FirePlace>();
				furnaceWood[i] = fp.gotWood;
				furnaceFood[i] = fp.gotFood;
				furnaceType[i] = fp.foodType;
				furnaceTimer[i] = fp.timer;
				furnaceFat[i] = fp.gotFat;
				fp.slManager = this;
			}
			i++;
		}
	}

	public void WatermakersUpdate()
	{
		int i = 0;
		foreach (Transform watMak in watermakerT)
		{
			if (watMak.name != "Easy Save 2 Loaded Component")
			{
				WaterMaker wm = watMak.GetComponentInChildren<WaterMaker>();
				watermakerWood[i] = wm.gotWood;
				watermakerWater[i] = wm.gotWater;
				watermakerCup[i] = wm.gotCup;
				watermakerCupCond[i] = wm.cupCond;
				watermakerTimer[i] = wm.timer;
				watermakerReady[i] = wm.ready;
			}
			i++;
		}
	}

	void UpdateFloorHP()
	{
		int i = 0;
		foreach (Transform floor in floorsT)
		{
			floorHealth[i] = floorsT[i].GetComponent<Floor>().health;
			i++;
		}
	}

	void UpdatePalmBox()
	{
		int i = 0;
		foreach (Transform box in palmBoxT)
		{
			PalmBox pb = palmBoxT[i].Find("Box").GetComponent<PalmBox>();
			palmBoxDirt[i] = pb.gotDirt;
			palmBoxSeed[i] = pb.gotSeeds;
			palmBoxWet[i] = pb.wet;
			palmBoxAnimTime[i] = pb.currAnimTime;
			i++;
		}
	}

	public void SaveCharStats()
	{
		// Character Stats
		ES2.Save(weatherMaster.cycle, folder + "TOD");
		ES2.Save(weatherMaster.days, folder + "DAY");

		ES2.Save(weatherMaster.rain, folder + "RAIN");
		ES2.Save(weatherMaster.rainStart, folder + "RainStart");
		ES2.Save(weatherMaster.rainEnd, folder + "RainEnd");
		ES2.Save(weatherMaster.cloudiness, folder + "Cloudiness");

		ES2.Save(statsScript.currentHealth, folder + "Health");
		ES2.Save(statsScript.currentFood, folder + "Food");
		ES2.Save(statsScript.currentWater, folder + "Water");
		ES2.Save(statsScript.lvl, folder + "Lvl");
		ES2.Save(statsScript.currentExp, folder + "Exp");
		ES2.Save(statsScript.expToLvl, folder + "ExpToLvl");
	}
}
#endregion
