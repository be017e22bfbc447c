using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using System.Linq;

namespace KingdomDefense
{  
	class UIManager : MonoBehaviour
	{
		public int selectedBuildButtonWithIndex = -1;
		public int selectedUnitWithIndex = -1;
		public List<GameObject> _listUIBuildSelectUnitButtons = new List<GameObject>();

		public InputField _playerUnitHPInputField;
		public InputField _creepUnitDamageInputField;
		public InputField _creepSpawnUnitDamageInputField;

		public GameManager _gameManager = null;
		public Canvas _currentCavas; //the current on screen UI canvas
		public Canvas[] UIGameCanvas;

		public GameObject _newGamePanel;
		public GameObject _infoPanel;
		public GameObject _creditPanel;
		public GameObject _CreepFloorForLoadGame;
		public GameObject _KingFloorAndPaddingWithImg;
		public GameObject _unitInfoPanel;
		public GameObject _buildUnitControlPanel;
		public GameObject _upgradeButton;
		public Text _goldValueTextInBuild;
		public Text _interestValueTextInBuild;
		public Text _levelInfoTextInBuild;
		public Text _levelNameTextInBuild;
		public Text _totalBuildValueTextInBuild;
		public GameObject _rerollButtonInBuild;
		public GameObject _InterestButton;
		public GameObject _buildUnitPanel;
		public GameObject _buildExecuteActionButton;
		public GameObject _startGameLevelButton;
		public GameObject _quitButtonPanelInBuild;
		public GameObject _quitPanelInBuild;
		public GameObject _sellButton;
		public Text _sellConfirmDescriptionText;
		public Text _sellConfirmNoteText;
		public GameObject _sellConfirmPanel;
		public Text _unitInfoText;
		public Text _upgradeUnitInfoText;
		public GameObject _upgradeUnitInfoPanel;
		public GameObject _levelInfoPanelInBuild;
		public Text _messageLevelInfoTextInBuild;
		public Text _creepLevelInfoTextInBuild;
		public GameObject _purpleCycloneForCreep;
		public GameObject _ingameInteractionGuidePanel;
		public GameObject _inGamePanel;
		public Text _goldValueTextInGame;
		public Text _interestTextInGame;
		public Text _levelInfoTextInGame;
		public Text _levelNameTextInGame;
		public GameObject _KingSpellPanelInGame;
		public GameObject _stompSpellButtonInGame;
		public GameObject _lightningSpellButtonInGame;
		public GameObject _immolationSpellButtonInGame;
		public GameObject _furySpellButtonInGame;
		public GameObject _armourSpellButtonInGame;
		public GameObject _healSpellButtonInGame;
		public GameObject _completeLevelPanel;
		public Text _completeLevelInfoText;
		public Text _creepUnitInfoText;
		public GameObject _gameOverPanel;
		public Text _headingTextGameOver;
		public Text _descriptionTextGameOver;
		public Text _totalScoreTextGameOver;
		public Text _StatiticScrollViewText;
		public AudioClip _upgradeUnitClip;
		public GameObject[] _weatherEffectList;
		private AudioSource _audioSrc;
		public AudioClip _audioButtonClickClip;
		public GameObject _terrain;
		public Toggle _toggleHealthBar;
		public Toggle _toggleBoostPerformance;
		public Toggle _toggleFakeAdsComplete;


		void Awake() {
		
		}

		void Start () {

			_audioSrc = gameObject.GetComponent<AudioSource>();

			_gameManager = gameObject.GetComponent<GameManager>();

			//get all the game start up canvas objects such as StartUpGameCanvas, BuildUnitCanvas, BuildUnitPanel and more.
			GameObject buildUnitCanvas = GameObject.FindGameObjectWithTag("StartUpGameCanvas");

			_newGamePanel = buildUnitCanvas.transform.FindChild("NewGamePanel").transform.gameObject;
			_infoPanel = buildUnitCanvas.transform.FindChild("InfoPanel").transform.gameObject;
			_infoPanel.SetActive(false);
			_creditPanel = buildUnitCanvas.transform.FindChild("CreditPanel").transform.gameObject;
			_creditPanel.SetActive(false);

			_CreepFloorForLoadGame = GameObject.FindGameObjectWithTag("CreepFloorForLoadGame");
			// The load-game floor is lifted 2.5 units each time Start runs.
			_CreepFloorForLoadGame.transform.position += new Vector3(0, 2.5f, 0);
			_CreepFloorForLoadGame.SetActive(true);

			_KingFloorAndPaddingWithImg = transform.parent.Find("KingFloorAndPaddingWithImg").gameObject;
			_KingFloorAndPaddingWithImg.SetActive(false);

			//get build unit canvas gameobjects
			GameObject buildUnitPanelCanvas = GameObject.FindGameObjectWithTag("BuildUnitCanvas");
			_unitInfoPanel = buildUnitPanelCanvas.transform.FindChild("UnitInfoPanel").transform.gameObject;

			_buildUnitControlPanel = GameObject.FindGameObjectWithTag("BuildUnitControlPanel");
			_upgradeButton = _buildUnitControlPanel.transform.FindChild("UpgradeUnitButton").gameObject;
			_upgradeButton.GetComponent<Button>().interactable = false;
			_InterestButton = _buildUnitControlPanel.transform.FindChild("InterestButton").gameObject;

			_startGameLevelButton = _buildUnitControlPanel.transform.FindChild("StartGameLevelButton").gameObject;

			_toggleFakeAdsComplete = _buildUnitControlPanel.transform.FindChild("FakeAdsCompleteToggle").GetComponent<Toggle>();


			_goldValueTextInBuild = _buildUnitControlPanel.transform.FindChild("GoldText").GetComponent<Text>();
			_interestValueTextInBuild = _buildUnitControlPanel.transform.FindChild("InterestText").GetComponent<Text>();
			_levelInfoTextInBuild = _buildUnitControlPanel.transform.FindChild("LevelInfoText").GetComponent<Text>();
			_levelNameTextInBuild = _buildUnitControlPanel.transform.FindChild("LevelNameText").GetComponent<Text>();
			_totalBuildValueTextInBuild = _buildUnitControlPanel.transform.FindChild("TotaBuildValueText").GetComponent<Text>();
		
			_rerollButtonInBuild = _buildUnitControlPanel.transform.FindChild("RerollButton").gameObject;
			_rerollButtonInBuild.GetComponent<Button>().interactable = false; //initially not available until change of level

			_levelInfoPanelInBuild = buildUnitPanelCanvas.transform.FindChild("LevelInfoPanel").transform.gameObject;
			_messageLevelInfoTextInBuild = _levelInfoPanelInBuild.transform.FindChild("MessageInfoText").transform.gameObject.GetComponent<Text>();
			_creepLevelInfoTextInBuild = _levelInfoPanelInBuild.transform.FindChild("CreepUnitInfoText").transform.gameObject.GetComponent<Text>();
			_levelInfoPanelInBuild.SetActive(false);

			_playerUnitHPInputField = _buildUnitControlPanel.transform.FindChild("PlayerUnitHPInputField").transform.gameObject.GetComponent<InputField>();
			_creepUnitDamageInputField = _buildUnitControlPanel.transform.FindChild("CreepUnitDamageInputField").transform.gameObject.GetComponent<InputField>();
			_creepSpawnUnitDamageInputField = _buildUnitControlPanel.transform.FindChild("CreepSpawnDamageInputField").transform.gameObject.GetComponent<InputField>();
			_creepSpawnUnitDamageInputField.gameObject.SetActive(false);
			_creepUnitDamageInputField.gameObject.SetActive(false);
			_playerUnitHPInputField.gameObject.SetActive(false);

			_quitPanelInBuild = buildUnitPanelCanvas.transform.FindChild("QuitPanel").gameObject;
			_quitPanelInBuild.SetActive(false);
			_quitButtonPanelInBuild = buildUnitPanelCanvas.transform.FindChild("QuitButtonPanel").transform.gameObject;
			_sellButton = _buildUnitControlPanel.transform.FindChild("SellButton").gameObject;
			_sellButton.GetComponent<Button>().interactable = false; //initially not available until unit is selected
			_sellConfirmPanel = buildUnitPanelCanvas.transform.FindChild("SellConfirmPanel").gameObject;
			_sellConfirmPanel.SetActive(false);
			_sellConfirmDescriptionText = buildUnitPanelCanvas.transform.FindChild("SellConfirmPanel/SellConfirmText").gameObject.GetComponent<Text>();
			_sellConfirmNoteText = buildUnitPanelCanvas.transform.FindChild("SellConfirmPanel/SellConfirmNoteText").gameObject.GetComponent<Text>();

			_buildUnitPanel = GameObject.FindGameObjectWithTag("BuildUnitPanel");
			_buildUnitPanel.SetActive(false);
			_buildExecuteActionButton = _buildUnitPanel.transform.FindChild("BuildActionButton").gameObject;
			_buildExecuteActionButton.GetComponent<Button>().interactable = false; //initially not available until build unit is selected

			_unitInfoText = GameObject.FindGameObjectWithTag("UnitInfoPanel").transform.FindChild("UnitInfoText").GetComponent<Text>();
			_upgradeUnitInfoText = GameObject.FindGameObjectWithTag("UpgradeUnitInfoPanel").transform.FindChild("UpgradeUnitInfoText").GetComponent<Text>();
			_upgradeUnitInfoPanel = GameObject.FindGameObjectWithTag("UpgradeUnitInfoPanel").gameObject;
			_upgradeUnitInfoText.text = "Select one of the above units to build.\nThen click on 'Select' Button or Double click on the unit icon to confirm the selection.";
			_upgradeUnitInfoPanel.SetActive(true);

			for (int i = 0; i < _buildUnitPanel.transform.childCount; i++)
			{			
				// Buttons are looked up by the name "UIBuildSelectUnitButton" plus an index. Only
				// names numbered without gaps from 0 up to the child count are collected.
				var gameObjectChild = _buildUnitPanel.transform.FindChild("UIBuildSelectUnitButton" + i);
				if(gameObjectChild)
					_listUIBuildSelectUnitButtons.Add(gameObjectChild.gameObject);
			}

			//get ingame game canvas gameobjects
			_ingameInteractionGuidePanel = GameObject.FindGameObjectWithTag("InGameStatusCanvas").gameObject.transform.FindChild("InteractionGuideTextPanel").gameObject;
			_ingameInteractionGuidePanel.SetActive(false);

			_inGamePanel = GameObject.FindGameObjectWithTag("InGameStatusCanvas").gameObject.transform.FindChild("GameStatusPanel").gameObject;
			_goldValueTextInGame = _inGamePanel.transform.FindChild("GoldText").GetComponent<Text>();
			_interestTextInGame = _inGamePanel.transform.FindChild("InterestText").GetComponent<Text>();
			_levelInfoTextInGame = _inGamePanel.transform.FindChild("LevelInfoText").GetComponent<Text>();
			_levelNameTextInGame = _inGamePanel.transform.FindChild("LevelNameText").GetComponent<Text>();
			_toggleHealthBar = _inGamePanel.transform.FindChild("HealthBarToggle").GetComponent<Toggle>();
			_toggleBoostPerformance= _inGamePanel.transform.FindChild("PerformanceBoostToggle").GetComponent<Toggle>();

			_KingSpellPanelInGame = GameObject.FindGameObjectWithTag("InGameStatusCanvas").gameObject.transform.FindChild("KingSpellPanel").gameObject;
			_KingSpellPanelInGame.SetActive(false);
			_stompSpellButtonInGame = _KingSpellPanelInGame.transform.FindChild("StompButton").gameObject;
			_lightningSpellButtonInGame = _KingSpellPanelInGame.transform.FindChild("LightningButton").gameObject;
			_immolationSpellButtonInGame = _KingSpellPanelInGame.transform.FindChild("ImmolationButton").gameObject;
			_furySpellButtonInGame = _KingSpellPanelInGame.transform.FindChild("FuryButton").gameObject;
			_armourSpellButtonInGame = _KingSpellPanelInGame.transform.FindChild("ArmourButton").gameObject;
			_healSpellButtonInGame = _KingSpellPanelInGame.transform.FindChild("HealButton").gameObject;

			GameObject completeLevelCanvas = GameObject.FindGameObjectWithTag("CompleteLevelCanvas");
			_completeLevelPanel = completeLevelCanvas.transform.FindChild("CompleteLevelPanel").transform.gameObject;
			_creepUnitInfoText = _completeLevelPanel.transform.FindChild("CreepUnitInfoText").GetComponent<Text>();
			_completeLevelInfoText = _completeLevelPanel.transform.FindChild("MessageInfoText").GetComponent<Text>();

			_gameOverPanel = GameObject.FindGameObjectWithTag("GameOverPanel");
			_headingTextGameOver = _gameOverPanel.transform.FindChild("HeadingText").GetComponent<Text>();
			_descriptionTextGameOver = _gameOverPanel.transform.FindChild("DescriptionText").GetComponent<Text>();
			_totalScoreTextGameOver = _gameOverPanel.transform.FindChild("TotalScoreValueText").GetComponent<Text>();
			_StatiticScrollViewText = _gameOverPanel.transform.FindChild("StatisticScrollView/Viewport/Content/Text").GetComponent<Text>();

			_terrain = GameObject.FindGameObjectWithTag("Terrain");

			//apply scaling factor for this big screen
			Vector2 referenceScreenResoluation = new Vector2(491, 281);
			// Scale is screen size divided by a 491×281 reference. On a 1920×1080 screen this
			// gives about 3.91×3.84. Most panels then use 80% of that, roughly 3.13×3.08. The
			// popup panels use the full factor.
			Vector3 actualScaling = new Vector3(Screen.width / referenceScreenResoluation.x, Screen.height / referenceScreenResoluation.y, 0);
			Vector3 scaling = actualScaling * .80f;
			_newGamePanel.transform.localScale = scaling;
			_unitInfoPanel.transform.localScale = scaling;
			_buildUnitControlPanel.transform.localScale = scaling;
			_buildUnitPanel.transform.localScale = scaling;
			_quitButtonPanelInBuild.transform.localScale = scaling;
			_levelInfoPanelInBuild.transform.localScale = actualScaling;
			_quitPanelInBuild.transform.localScale = actualScaling;
			_sellConfirmPanel.transform.localScale = actualScaling;
			_upgradeUnitInfoPanel.transform.localScale = scaling;
			_ingameInteractionGuidePanel.transform.localScale = scaling;
			_inGamePanel.transform.localScale = scaling;
			_KingSpellPanelInGame.transform.localScale = scaling;
			_completeLevelPanel.transform.localScale = actualScaling;
			_gameOverPanel.transform.localScale = actualScaling;
			_infoPanel.transform.localScale = actualScaling;
			_creditPanel.transform.localScale = actualScaling;

			// The canvas is chosen only after every panel has been found and scaled.
			SetActiveCanvas(_gameManager._gameStatusMode);

			//update the UI text in the panel
			_goldValueTextInBuild.GetComponent<Text>().text = _gameManager._player._TotalCurrentGoldValue.ToString();
			UpdateInfoTopScreenForBothInBuildAndInGame();

			//load image icons and info into build buttons in build mode
			LoadImageIconsAndInfoIntoBuildButtons(_gameManager._randomPlayerUnitList);

			_purpleCycloneForCreep = GameObject.Find("PurpleCyclone");
			_purpleCycloneForCreep.GetComponent<ParticleSystem>().Stop(true);

			//get updater way point script
			if(!_gameManager._updateCameraPositionWithTouch)
				this._gameManager._updateCameraPositionWithTouch = this._gameManager.GetComponent<UpdateCameraPostionWithTouchScript>();
			
		}

		//load image icons and info into build buttons
		private void LoadImageIconsAndInfoIntoBuildButtons(IList<string> prefabList)
		{
			for (int i = 0; i < prefabList.Count; i++)
			{
				// Names beyond the number of panel children are skipped, so extra list entries do
				// not throw.
				if(i < _buildUnitPanel.transform.childCount)
				{
					GameBaseUnitScript playerGameBaseUnitScript = _gameManager._playerUnitsFromResource.Where(x => x.GetComponent<GameBaseUnitScript>()._prefabName == prefabList[i]).First().GetComponent<GameBaseUnitScript>();
					int goldCost = playerGameBaseUnitScript._goldCost;

					Button button = _buildUnitPanel.transform.GetChild(i).gameObject.GetComponent<Button>();
					// If the sprite is missing, the button keeps its previous image.
					Sprite newImage = (Sprite)Resources.Load("Images/" + prefabList[i], typeof(Sprite));
					if (newImage)
						button.GetComponent<Image>().sprite = newImage;
					
					//update buttons text
					button.transform.GetChild(0).GetComponent<Text>().text = "Gold: " + goldCost.ToString();
				}
			}
		}

		#region MenuButtonEvent

		//Start New Game button
		public void StartNewGameModeBtn_OnClick(int levelMode)
		{
			//set mode mode
			_gameManager.InitialiseGameLevelMode((GameLevelMode)levelMode);

			//change the wheather
			WeatherBtn_OnClick();

			//play audio
			_audioSrc.Stop();
			_audioSrc.clip = _audioButtonClickClip;
			_audioSrc.Play ();
		}

		public void InitialiseKingSpellButtons()
		{
			KingPlayerUnitScript kingScript = _gameManager._player._KingUnit.GetComponent<KingPlayerUnitScript>();
			//get default text
			Color32 fontColor = new Color32(253, 249, 0, 255);

			//stomp spell
			_stompSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text =  Regex.Replace(_stompSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text, @"\d\d", kingScript._stompSpellCount.ToString().PadLeft(2,'0'));
			// The yellow colour is applied only when charges remain. A button with zero charges
			// keeps whatever colour it had.
			if(kingScript._stompSpellCount > 0)
				_stompSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().color = fontColor;
			_stompSpellButtonInGame.GetComponent<Button>().interactable= kingScript._stompSpellCount > 0;

			//lightning spell
			_lightningSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text =  Regex.Replace(_lightningSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text, @"\d\d", kingScript._lightningSpellCount.ToString().PadLeft(2,'0'));
			if(kingScript._lightningSpellCount > 0)
				_lightningSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().color = fontColor;
			_lightningSpellButtonInGame.GetComponent<Button>().interactable= kingScript._lightningSpellCount > 0;

			//immolation spell
			_immolationSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text =  Regex.Replace(_immolationSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text, @"\d\d", kingScript._immolationSpellCount.ToString().PadLeft(2,'0'));
			if(kingScript._immolationSpellCount > 0)
				_immolationSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().color = fontColor;
			_immolationSpellButtonInGame.GetComponent<Button>().interactable= kingScript._immolationSpellCount > 0;

			//fury spell
			_furySpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text =  Regex.Replace(_furySpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text, @"\d\d", kingScript._furySpellCount.ToString().PadLeft(2,'0'));
			if(kingScript._furySpellCount > 0)
				_furySpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().color = fontColor;
			_furySpellButtonInGame.GetComponent<Button>().interactable= kingScript._furySpellCount > 0;

			//armour spell
			_armourSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text =  Regex.Replace(_armourSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text, @"\d\d", kingScript._armourSpellCount.ToString().PadLeft(2,'0'));
			if(kingScript._armourSpellCount > 0)
				_armourSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().color = fontColor;
			_armourSpellButtonInGame.GetComponent<Button>().interactable= kingScript._armourSpellCount > 0;

			//heal spell
			_healSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text =  Regex.Replace(_healSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text, @"\d\d", kingScript._healSpellCount.ToString().PadLeft(2,'0'));
			if(kingScript._healSpellCount > 0)
				_healSpellButtonInGame.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().color = fontColor;
			_healSpellButtonInGame.GetComponent<Button>().interactable= kingScript._healSpellCount > 0;
		}

		//delay the invoke calls
		public System.Collections.IEnumerator GenericMethodVoidCallDelay(float delay, Action methodVoidName)
		{
			yield return new WaitForSeconds(delay);

			methodVoidName();
		}

		//delay the invoke calls
		public System.Collections.IEnumerator GenericMethodCallDelay(float delay, Func<string> methodName)
		{
			yield return new WaitForSeconds(delay);

			methodName();
		}

		//build mode button, on click
		public void BuildUnitControlBtn_OnClick()
		{
			//reset selected unit
			selectedUnitWithIndex = -1;
			selectedBuildButtonWithIndex = -1;
			// On level 0 the upgrade info panel is kept visible, because it carries the
			// first-build instructions.
			if(_gameManager._player._CurrentLevel != 0)
				_upgradeUnitInfoPanel.SetActive(false);
			_buildUnitPanel.SetActive(!_buildUnitPanel.activeSelf);
			_sellButton.GetComponent<Button>().interactable = false; 
			_buildExecuteActionButton.GetComponent<Button>().interactable = false;

			Transform button = _buildUnitControlPanel.transform.FindChild("BuildUnitControlButton");

			Transform buttonText = button.transform.GetChild(0);
			if(_buildUnitPanel.activeSelf) 
			{
				buttonText.GetComponent<Text>().text = "Hide Units";
				_upgradeUnitInfoPanel.SetActive(true);
				UpdateRerollButtonText();
			}
			else
			{
				buttonText.GetComponent<Text>().text = "Show Units";

				_rerollButtonInBuild.GetComponent<Button>().interactable = false;

				if(_gameManager._selectedIndexForExistedPlayerUnit >= 0)
				{
					_sellButton.GetComponent<Button>().interactable = true;
				}
			}

			//see which unit can be bought or not if has enough gold
			for (int i = 0; i < _gameManager.GetRandomPlayerUnitList().Count; i++) 
			{
				// First() throws if no resource prefab has this name.
				GameBaseUnitScript playerGameBaseUnitScript = _gameManager._playerUnitsFromResource.Where(x => x.GetComponent<GameBaseUnitScript>()._prefabName == _gameManager.GetRandomPlayerUnitList()[i]).First().GetComponent<GameBaseUnitScript>();
				int goldCost = playerGameBaseUnitScript._goldCost;
				//bought enabled, not enough gold disabled
				if(_gameManager._player._TotalCurrentGoldValue >= goldCost)
				{
					_buildUnitPanel.transform.GetChild(i).GetComponent<Button>().interactable = true;
				}
				else
				{
					_buildUnitPanel.transform.GetChild(i).GetComponent<Button>().interactable = false;
					//show message
					_upgradeUnitInfoText.text = "Some units may require more gold to build and are disabled!!!";
				}
			}
		}

		public void KillAllEnemyBtn_Click()
		{
			if(_gameManager._showExtraDebugInfo)
			{
				foreach (GameObject creepGO in _gameManager._CreepLevelUnits) 
				{
					if(!GameBaseUnitScript.IsDead(creepGO))
					{
						creepGO.GetComponent<GameBaseUnitScript>()._currentHealth = -100f;
					}
				}
			}
		}

		//show level info btn on click
		public void ShowLevelInfoInBuildBtn_OnClick(int index)
		{
			if(index == 0)
			{
				ShowInfoLevelMessageInBuild(_gameManager._player._CurrentLevel);
				_levelInfoPanelInBuild.SetActive(true);
			}
			else
			{
				// Closing the panel also resumes time and audio if they were slowed or paused. The
				// panel itself hides after a 0.55 s delay.
				StartCoroutine(GenericCloseButtonClickDelay(0.55f, _levelInfoPanelInBuild, false));

				if (Time.timeScale < 1.0f)
				{
					Time.timeScale = 1.0f;

					if (AudioListener.pause)
					{
						AudioListener.pause = false;
					}
				}

				//play audio
				_audioSrc.Stop();
				_audioSrc.clip = _audioButtonClickClip;
				_audioSrc.Play ();
			}
		}

		//upgrade button, on click 
		public void UpgradeUnitBtn_OnClick()
		{
			//reset selected build unit
			selectedBuildButtonWithIndex = -1;
			//set upgrade button to false
			_upgradeButton.GetComponent<Button>().interactable = false;

			bool hasUpgraded = _gameManager.UpgradeSelectedUnit();

			if(hasUpgraded)
			{
				EnemyControlTracker.SetTrackerSize(_gameManager._selectedUnitRadiusAttackUnitTrackerForBuildMode.transform.GetChild(0).gameObject, _gameManager._playerUnits[_gameManager._selectedIndexForExistedPlayerUnit], true);

				//update text to let player know the unit has been upgraded
				_upgradeUnitInfoText.text = "Upgrade is completed !!!";
				//update the gold value 
				UpdateInfoTopScreenForBothInBuildAndInGame();

				//update selected unit's info panel
				GameBaseUnitScript gameBaseUnitScript = _gameManager._playerUnits[_gameManager._selectedIndexForExistedPlayerUnit].GetComponent<GameBaseUnitScript>();
				_unitInfoText.text = _gameManager.GetUnitTextInfo(gameBaseUnitScript, Environment.NewLine, false);

				//play audio
				if(_upgradeUnitClip)
				{
					_audioSrc.Stop();
					_audioSrc.clip = _upgradeUnitClip;
					_audioSrc.Play ();
				}

				if(_upgradeUnitInfoPanel.activeInHierarchy)
				{
					//see which unit can be bought or not if has enough gold
					for (int i = 0; i < _gameManager.GetRandomPlayerUnitList().Count; i++)
					{ 
						//get match gameobject
						GameBaseUnitScript playerGameBaseUnitScript = _gameManager._playerUnitsFromResource.Where(x => x.GetComponent<GameBaseUnitScript>()._prefabName == _gameManager.GetRandomPlayerUnitList()[i]).First().GetComponent<GameBaseUnitScript>();
						int goldCost = playerGameBaseUnitScript._goldCost;
						//bought enabled, not enough gold disabled
						if(_gameManager._player._TotalCurrentGoldValue >= goldCost)
						{
							_buildUnitPanel.transform.GetChild(i).GetComponent<Button>().interactable = true;
						}
						else
						{
							_buildUnitPanel.transform.GetChild(i).GetComponent<Button>().interactable = false;
							_upgradeUnitInfoText.text = "Some units may require more gold to build and are disabled!!!";
						}
					}
				}
			}
		}

		//Start Game Level button, reset camera back to original position
		public void StartGameLevelBtn_OnClick()
		{
			_gameManager._displayUpgradeTrackerList.ForEach(x => { x.SetActive(false); });
			_gameManager._gameStatusMode = GameStatusMode.StartGameLevel;
			_gameManager._selectedUnitRadiusAttackUnitTrackerForBuildMode.SetActive(false);
			SetActiveCanvas(_gameManager._gameStatusMode);
			UpdateInfoTopScreenForBothInBuildAndInGame();

			//play audio
			_audioSrc.Stop();
			_audioSrc.clip = _audioButtonClickClip;
			_audioSrc.Play ();

			AudioClip audioFootSteps = (AudioClip)Resources.Load("Audio/teleport sound", typeof(AudioClip));  
			GameManager.PlayClipAt(audioFootSteps, Constants.MAX_CAMERA_POSITION, 1f, 60);
			//hide the units if build mode panel is opened
			if(_buildUnitPanel.activeInHierarchy)
			{
				// This call toggles the build panel, so it is made only while the panel is open,
				// which closes it.
				BuildUnitControlBtn_OnClick ();
			}

			//everytime start the game level, we enable projection camera
			_gameManager.ProjectionCameraInGaemeLevelAtStart.enabled = true;
			Vector3 tempCamPostion = _gameManager.StartMenuCamera.transform.position;
			// The menu camera is moved to z 37.5 and looks straight down.
			tempCamPostion.z = 37.5f;
			if(!_gameManager.StartMenuCamera.orthographic)
				_gameManager.StartMenuCamera.fieldOfView = 42; //need to change field of view back to orignial for projection ccamera
			_gameManager.StartMenuCamera.transform.rotation = (Quaternion.Euler(new Vector3(90, 180, 0)));
			_gameManager.StartMenuCamera.transform.position = tempCamPostion;
			_gameManager.StartMenuCamera.enabled = true;

			//update the particle system for creeps
			StartCoroutine(GenericComponentDelay(1.5f, _purpleCycloneForCreep.GetComponent<ParticleSystem>(), false));
			StartCoroutine(GenericComponentDelay(3.5f, _gameManager.StartMenuCamera, false));
			StartCoroutine(GenericComponentDelay(2.5f, _purpleCycloneForCreep.GetComponent<ParticleSystem>(), true));
		}

		//build button which shows all available unit in build mode, on click 
		public void BuildTierUnitBtn_OnClicked(int index)
		{ 
			// A second click on an already selected unit builds it straight away. This is the
			// double-click path named in the startup hint.
			if(selectedUnitWithIndex >= 0 && selectedUnitWithIndex == index)
			{
				//remove the highlighted border
				_buildUnitPanel.transform.GetChild(index).GetComponent<Image>().color = Color.white;
				BuildActionBtn_OnClicked();

				//play audio
				_audioSrc.Stop();
				_audioSrc.clip = _audioButtonClickClip;
				_audioSrc.Play ();
			}
			else
			{
				selectedUnitWithIndex = index;
				UnitDetailsInfo(index);

				//enable build action button
				Color32 fontColor = new Color32(253, 249, 0, 255);
				_buildExecuteActionButton.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().color = fontColor;
				_buildExecuteActionButton.GetComponent<Button>().interactable = true;
			}
		}

		//build action button for build mode , on click 
		public void BuildActionBtn_OnClicked()
		{
			// Copying the index into selectedBuildButtonWithIndex marks the unit as chosen for
			// placement. Clearing selectedUnitWithIndex afterwards stops a stale double-click.
			selectedBuildButtonWithIndex = selectedUnitWithIndex;
			if(_gameManager._player._CurrentLevel == 0)
			{
				_upgradeUnitInfoText.text = "Click on the screen to place the selected unit";
			}
			selectedUnitWithIndex = -1;

			//disable reroll button after selecting the build unit
			_rerollButtonInBuild.GetComponent<Button>().interactable = false; 
			StartCoroutine(GenericCloseButtonClickDelay(0.55f, _buildUnitPanel, false));
			Transform button = _buildUnitControlPanel.transform.FindChild("BuildUnitControlButton");
			Transform buttonText = button.transform.GetChild(0);
			buttonText.GetComponent<Text>().text = "Show Units";

			//play audio
			_audioSrc.Stop();
			_audioSrc.clip = _audioButtonClickClip;
			_audioSrc.Play ();
		}

		//Interest button for player to boost interest, on click
		public void InterestBtn_OnClick()
		{
			// Buying interest costs a flat 50 gold. When the player has less, nothing happens and
			// no message is shown.
			if(_gameManager._player._TotalCurrentGoldValue >= 50)
			{
				_gameManager._player._BankInterest += _gameManager._player._default_offset_bank_interest;
				_gameManager._player._TotalCurrentGoldValue -= 50;
				UpdateInfoTopScreenForBothInBuildAndInGame ();

				//play audio
				_audioSrc.Stop();
				_audioSrc.clip = _audioButtonClickClip;
				_audioSrc.Play ();

				//since we don't have to wait for new round to begin, costing player gold, we also want the UI to either enable or disable the unit to buy
				//see which unit can be bought or not if has enough gold
				for (int i = 0; i < _gameManager.GetRandomPlayerUnitList().Count; i++)
				{ 
					//get match gameobject
					GameBaseUnitScript playerGameBaseUnitScript = _gameManager._playerUnitsFromResource.Where(x => x.GetComponent<GameBaseUnitScript>()._prefabName == _gameManager.GetRandomPlayerUnitList()[i]).First().GetComponent<GameBaseUnitScript>();
					int goldCost = playerGameBaseUnitScript._goldCost;
					//bought enabled, not enough gold disabled
					if(_gameManager._player._TotalCurrentGoldValue >= goldCost)
					{
						_buildUnitPanel.transform.GetChild(i).GetComponent<Button>().interactable = true;
					}
					else
					{
						_buildUnitPanel.transform.GetChild(i).GetComponent<Button>().interactable = false;
						_upgradeUnitInfoText.text = "Some units may require more gold to build and are disabled!!!";
					}
				}
			}
		}

		//start next level Btn, on click 
		public void StartNextLevel_OnClick()
		{
			_gameManager._gameStatusMode = GameStatusMode.Build;
			SetActiveCanvas(_gameManager._gameStatusMode);
			_gameManager.SetActiveBuildCamera();
			UpdateInfoTopScreenForBothInBuildAndInGame ();

			//play audio
			_audioSrc.Stop();
			_audioSrc.clip = _audioButtonClickClip;
			_audioSrc.Play ();
		}

		//set StartGameLevelButton interactable propoerty to false or true
		public void SetActiveStartGameLevelButtonInBuildMode(bool active)
		{
			if(_startGameLevelButton.GetComponent<Button>().interactable != active)
				_startGameLevelButton.GetComponent<Button>().interactable = active;
		}

		//Camera button, on click 
		public void CameraChangedBtn_OnClick()
		{
			//In build mode, we will change camera angle and hide the unit buildbuttonpanel
			//In game mode, we will change camera angle from orthographic to perspecitve
			_gameManager.ChangeCameraInGameMode ();
		}

		//confirm quit button on game panel A(Build mode),click
		public void ConfirmQuitBtn_Onclick()
		{
			_gameManager._gameStatusMode = GameStatusMode.EndGame;
			ShowGameOverText(false, true);//hide the info
			SetActiveCanvas(_gameManager._gameStatusMode);
		}

		//Restart button on game over panel, click
		public void GameOver_Restart_Btn_OnClick()
		{
			if(_gameManager._bannerView != null)
			{
				_gameManager._bannerView.Destroy();
			}
			if(_gameManager._interstitial != null)
			{
				_gameManager._interstitial.Destroy();
			}

			// S_restartGame is set after LoadLevel. The flag still takes effect because the scene
			// load is applied later, not at this call.
			Application.LoadLevel(0);
			GameManager.S_restartGame = true;
		
			//play audio
			_audioSrc.Stop();
			_audioSrc.clip = _audioButtonClickClip;
			_audioSrc.Play ();
		}

		//Reroll button on build mode panel, click
		public void RerollBtn_OnClick()
		{
			_gameManager.RandomReRollPlayerUnit();

			//update the reroll button text

			UpdateRerollButtonText();

			//load and update new image icons and info into build buttons in build mode
			LoadImageIconsAndInfoIntoBuildButtons (_gameManager._randomPlayerUnitList);

			//play audio
			_audioSrc.Stop();
			_audioSrc.clip = _audioButtonClickClip;
			_audioSrc.Play ();

			//see which unit can be bought or not if has enough gold
			for (int i = 0; i < _gameManager.GetRandomPlayerUnitList().Count; i++)
			{ 
				//get match gameobject
				GameBaseUnitScript playerGameBaseUnitScript = _gameManager._playerUnitsFromResource.Where(x => x.GetComponent<GameBaseUnitScript>()._prefabName == _gameManager.GetRandomPlayerUnitList()[i]).First().GetComponent<GameBaseUnitScript>();
				int goldCost = playerGameBaseUnitScript._goldCost;
				//bought enabled, not enough gold disabled
				if(_gameManager._player._TotalCurrentGoldValue >= goldCost)
				{
					_buildUnitPanel.transform.GetChild(i).GetComponent<Button>().interactable = true;
				}
				else
				{
					_buildUnitPanel.transform.GetChild(i).GetComponent<Button>().interactable = false;
					_upgradeUnitInfoText.text = "Some units may require more gold to build and are disabled!!!";
				}
			}
		}

		//update text of reroll button
		public void UpdateRerollButtonText(bool withEnableBtnCheck = true)
		{
			// The label shows the rerolls left, which is _maxRerollAllowCount minus
			// _rerollPlayerUnitIndex.
			_rerollButtonInBuild.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text =  string.Format("Reroll({0})",_gameManager._maxRerollAllowCount - _gameManager._rerollPlayerUnitIndex);
			//don't allow reroll once player has reached max number of rerolls allowed.

			if(withEnableBtnCheck)
				_rerollButtonInBuild.GetComponent<Button>().interactable = _gameManager._rerollPlayerUnitIndex < _gameManager._maxRerollAllowCount;
		}

		//Sell button on build mode panel, click
		public void SellBtn_OnClick(int state)
		{
			// 0: ask , 1: yes, otherwise: no
			if(state == 0)
			{
				if(_gameManager._selectedIndexForExistedPlayerUnit >= 0)
				{
					_sellConfirmPanel.SetActive(true);
					_upgradeButton.GetComponent<Button>().interactable = false;
					_gameManager._selectedUnitRadiusAttackUnitTrackerForBuildMode.SetActive(false);

					int refundGoldCount = 0;
					int selectedUnitIndex = _gameManager._selectedIndexForExistedPlayerUnit;
					//get game base script from selected unit
					GameBaseUnitScript selectedUnitScript = _gameManager._playerUnits[selectedUnitIndex].GetComponent<GameBaseUnitScript>();
					int goldCost = 0;
					//get refund gold amount
					if(_gameManager._hasUpgradePlayerUnitTrackList[selectedUnitIndex])
					{	
						//find the upgraded unit
						GameObject upgradeUnitGameObject = _gameManager._playerUnitsFromResource.Where(x => x.GetComponent<GameBaseUnitScript>()._linkName == selectedUnitScript._linkName).FirstOrDefault();

						if(selectedUnitScript._isNewCreateUnit)
							refundGoldCount = upgradeUnitGameObject.GetComponent<GameBaseUnitScript>()._goldCost;
						else
							refundGoldCount = upgradeUnitGameObject.GetComponent<GameBaseUnitScript>()._goldCost/2;
						goldCost = upgradeUnitGameObject.GetComponent<GameBaseUnitScript>()._goldCost;

						if(selectedUnitScript._isNewUpgradeUnit)
							refundGoldCount += selectedUnitScript._goldCost;
						else
							refundGoldCount += selectedUnitScript._goldCost/2;
						goldCost += selectedUnitScript._goldCost;
					}
					else
					{
					if(selectedUnitScript._isNewCreateUnit)
							refundGoldCount += selectedUnitScript._goldCost;
						else
							refundGoldCount += selectedUnitScript._goldCost/2;
						goldCost += selectedUnitScript._goldCost;
					}
					//show alert box

					_sellConfirmNoteText.text = string.Format("Note: You will receive {0} refund for this {1} unit.",selectedUnitScript._isNewCreateUnit ? "full" : "partial", selectedUnitScript._isNewCreateUnit ? "new" : "existing" );
					_sellConfirmDescriptionText.text = string.Format("Name: {0}\nBuild Gold: {1}\nUpgraded: {2}\nRefund Gold: {3} ({4})",selectedUnitScript._name, goldCost, _gameManager._hasUpgradePlayerUnitTrackList[selectedUnitIndex] ? "Yes" : "No", refundGoldCount, selectedUnitScript._isNewCreateUnit ? "Full refund" :"Partial refund");


					//play audio
					_audioSrc.Stop();
					_audioSrc.clip = _audioButtonClickClip;
					_audioSrc.Play ();
				}
				else
				{
					_sellConfirmPanel.SetActive(false);
					_upgradeUnitInfoText.text = "Select a unit to sell.";
				}
			}
			else if(state == 1)
			{
				if(_gameManager._selectedIndexForExistedPlayerUnit >= 0)
				{
					int selectedUnitIndex = _gameManager._selectedIndexForExistedPlayerUnit;

					//update the refund gold amount
					int refundGoldCount = 0;


					//get game base script from selected unit
					GameBaseUnitScript selectedUnitScript = _gameManager._playerUnits[selectedUnitIndex].GetComponent<GameBaseUnitScript>();

					//get refund gold amount
					if(_gameManager._hasUpgradePlayerUnitTrackList[selectedUnitIndex])
					{
						//find the upgraded unit
						GameObject upgradeUnitGameObject = _gameManager._playerUnitsFromResource.Where(x => x.GetComponent<GameBaseUnitScript>()._linkName == selectedUnitScript._linkName).FirstOrDefault();

						if(selectedUnitScript._isNewCreateUnit)
							refundGoldCount = upgradeUnitGameObject.GetComponent<GameBaseUnitScript>()._goldCost;
						else
							refundGoldCount = upgradeUnitGameObject.GetComponent<GameBaseUnitScript>()._goldCost/2;

						if(selectedUnitScript._isNewUpgradeUnit)
							refundGoldCount += selectedUnitScript._goldCost;
						else
							refundGoldCount += selectedUnitScript._goldCost/2;

						//reset total gold value in game
						_gameManager._player._TotalBuildValueForScorePurpose -= upgradeUnitGameObject.GetComponent<GameBaseUnitScript>()._goldCost;
						_gameManager._player._TotalBuildValueForScorePurpose -= selectedUnitScript._goldCost;

					}
					else
					{
						if(selectedUnitScript._isNewCreateUnit)
							refundGoldCount += selectedUnitScript._goldCost;
						else
							refundGoldCount += selectedUnitScript._goldCost/2;
						//reset total gold value in game
						_gameManager._player._TotalBuildValueForScorePurpose -= selectedUnitScript._goldCost;
					}

					_gameManager._player._TotalCurrentGoldValue += refundGoldCount;
					//play audio
					_audioSrc.Stop();
					_audioSrc.clip = _audioButtonClickClip;
					_audioSrc.Play ();

					//free the unit spot
					//remove magic effect
					selectedUnitScript.DestroyExternalSpellParticles();
					//remove the unit then delete it
					Destroy(_gameManager._playerUnits[selectedUnitIndex]);

					//remove the upgrade tracker
					Destroy(_gameManager._displayUpgradeTrackerList[selectedUnitIndex]);

					//remove the selected unit from the game manager list
					_gameManager._playerUnits.RemoveAt(selectedUnitIndex);
					_gameManager._hasUpgradePlayerUnitTrackList.RemoveAt(selectedUnitIndex);
					//remove the selected unit upgrade tracker from the game manager list
					_gameManager._displayUpgradeTrackerList.RemoveAt(selectedUnitIndex);
					//update remaining text
					UpdateInfoTopScreenForBothInBuildAndInGame ();
				}
				else
				{
					_upgradeUnitInfoText.text = "Select a unit to sell.";
				}

				StartCoroutine(GenericCloseButtonClickDelay(0.55f, _sellConfirmPanel, false));
				//reset selected unit index
				_gameManager._selectedIndexForExistedPlayerUnit = -1;
				_sellButton.GetComponent<Button>().interactable = false;
			}
			else
				StartCoroutine(GenericCloseButtonClickDelay(0.55f, _sellConfirmPanel, false));
		}

		System.Collections.IEnumerator SellConfirmPanelSetActiveDelay(float delay)
		{
			yield return new WaitForSeconds(delay);

			_sellConfirmPanel.SetActive(false);

			yield break;
		}
		#endregion


		//exit game application, on click 
		public void GameOver_ExitGameApplication_Btn_OnClick()
		{
			Application.Quit();
		}

		#region Pause/Quit/ExitGame

		//pause button on click
		public void PauseBtn_OnClick()
		{
			// Pause switches between timeScale 0 and 1. Any scale above 0 counts as running, so
			// resuming always restores 1.
			if(Time.timeScale > 0)
			{
				_inGamePanel.transform.FindChild("PauseButton").GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text = "Resume";
				Time.timeScale = 0f;
			}
			else
			{
				_inGamePanel.transform.FindChild("PauseButton").GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text = "Pause";
				Time.timeScale = 1;
			}
		}

		//call to bring up the quit panel 
		public void ShowQuitPanel_OnClick()
		{
			_quitPanelInBuild.SetActive(true);
						//play audio
			_audioSrc.Stop();
			_audioSrc.clip = _audioButtonClickClip;
			_audioSrc.Play ();
		}

		//close the quit panel for player to continue, on click
		public void CloseQuitPanel_OnClick()
		{	
			// Each close of the quit panel lowers this counter. Once it is at or below zero, extra
			// debug info is turned off.
			_gameManager._showDebuggingDetailsCount--;

			if(_gameManager._showDebuggingDetailsCount <= 0)
			{
				_gameManager._showExtraDebugInfo = false;

				UpdateInfoTopScreenForBothInBuildAndInGame();

				// The gold and king bonus is granted only when the counter lands exactly on -5, so
				// further closes do not repeat it.
				if(_gameManager._showDebuggingDetailsCount == -5)
				{
					//give gold cheat if extreme ui adjustment
					_gameManager._player._TotalCurrentGoldValue += 3000;

					//King cheat for heal and full armor
					_gameManager._player.GetKingScript()._currentHealth = _gameManager._player.GetKingScript()._maxHealth;
					_gameManager._player.GetKingScript()._healSpellCount += 3;
				}
			}

			StartCoroutine(GenericCloseButtonClickDelay(0.55f, _quitPanelInBuild, false));

			//play audio
			_audioSrc.Stop();
			_audioSrc.clip = _audioButtonClickClip;
			_audioSrc.Play ();
		}
		#endregion

		//weather condition, on click
		public void WeatherBtn_OnClick()
		{
			//get current active weather
			var activeWeatherGO = 0;
			for (int i = 0; i < _weatherEffectList.Length; i++)
			{
				if(_weatherEffectList[i] && _weatherEffectList[i].activeSelf)
				{
					_weatherEffectList[i].SetActive(false);
					// Activation moves to the next weather effect and wraps around. For example,
					// with 3 effects and index 2 active, index 0 comes on next. When none is
					// active, index 0 is switched on. An empty array makes the index lookup below
					// throw.
					activeWeatherGO = (i+1) % _weatherEffectList.Length;
					break;
				}
				else
					activeWeatherGO = 0;
			}

			if(_weatherEffectList[activeWeatherGO])
				_weatherEffectList[activeWeatherGO].SetActive(true);

		}

		//king spell buttons, on click
		public void KingSpellBtn_OnClick(int index)
		{
			// Spell clicks are ignored while the king is not attacking. No button state changes in
			// that case.
			if(!_gameManager._player.GetKingScript()._isAttacking)
			{
				return;
			}

			float stompSpellCooldown = 9.75f;
			int lightningSpellCooldown = 5;
			int immolationSpellCooldown =  15;
			int furySpellCooldown = 11;
			int armourupSpellCooldown = 16;
			int healSpellCooldown = 3;

			// Kid mode shortens every cooldown except heal, which stays at 3 seconds.
			if(_gameManager._gameLevelMode == GameLevelMode.Kid)
			{
				stompSpellCooldown = 6.75f;
				lightningSpellCooldown = 3;
				immolationSpellCooldown =  13;
				furySpellCooldown = 9;
				armourupSpellCooldown = 13;
				
			}

			KingPlayerUnitScript kingScript = _gameManager._player._KingUnit.GetComponent<KingPlayerUnitScript>();

			if(index == 0)
			{ 
				//stomp button
				if(kingScript._stompSpellCount > 0)
				{
					//stomp spell
					kingScript._allowStompSpell = true;
					//reset cooldown time, keep it consistent as investing cooldown is the only way to get more count for spell
					if(kingScript._stompSpellCount >= 1)
						StartCoroutine(GenericSpellCastButtonCoolDownDelay(stompSpellCooldown, _stompSpellButtonInGame, kingScript._stompSpellCount));
				}

				//after hitting, disable button
				_stompSpellButtonInGame.GetComponent<Button>().interactable = false;

			}
			else if(index == 1)
			{ 
				//lightning button 
				if(kingScript._lightningSpellCount > 0)
				{
					//lightning spell
					kingScript.__allowLightningSpell = true;
					//reset cooldown time, keep it consistent as investing cooldown is the only way to get more count for spell
					if(kingScript._lightningSpellCount >= 1)
						StartCoroutine(GenericSpellCastButtonCoolDownDelay(lightningSpellCooldown, _lightningSpellButtonInGame, kingScript._lightningSpellCount));
				}

				//after hitting, disable button
				_lightningSpellButtonInGame.GetComponent<Button>().interactable = false;
			}
			else if(index == 2)
			{
				//immolation button
				if(kingScript._immolationSpellCount > 0)
				{
					//immolation spell
					kingScript._allowImmolationSpell = true;
					//reset cooldown time, keep it consistent as investing cooldown is the only way to get more count for spell
					if(kingScript._immolationSpellCount >= 1)
						StartCoroutine(GenericSpellCastButtonCoolDownDelay(immolationSpellCooldown, _immolationSpellButtonInGame, kingScript._immolationSpellCount));
				}

				//after hitting, disable button
				_immolationSpellButtonInGame.GetComponent<Button>().interactable = false;
			}
			else if(index == 3)
			{ 
				//fury button 
				if(kingScript._furySpellCount > 0)
				{
					//fury spell
					kingScript._allowFurySpell = true;
					//reset cooldown time, keep it consistent as investing cooldown is the only way to get more count for spell
					if(kingScript._furySpellCount >= 1)
						StartCoroutine(GenericSpellCastButtonCoolDownDelay(furySpellCooldown, _furySpellButtonInGame, kingScript._furySpellCount));
					//after hitting, disable button
					_furySpellButtonInGame.GetComponent<Button>().interactable = false;
				}
			}
			else if(index == 4)
			{ 
				//armour button 
				if(kingScript._armourSpellCount > 0)
				{
					//armour spell
					kingScript._allowArmourSpell = true;
					//reset cooldown time, keep it consistent as investing cooldown is the only way to get more count for spell
					if(kingScript._armourSpellCount >= 1)
						StartCoroutine(GenericSpellCastButtonCoolDownDelay(armourupSpellCooldown, _armourSpellButtonInGame, kingScript._armourSpellCount));
					//after hitting, disable button
					_armourSpellButtonInGame.GetComponent<Button>().interactable = false;
				}
			}
			else if(index == 5)
			{
				//heal button 
				if(kingScript._healSpellCount > 0)
				{
					//heal spell
					kingScript._allowHealSpell = true;
					//reset cooldown time, keep it consistent as investing cooldown is the only way to get more count for spell
					if(kingScript._healSpellCount >= 1)
						StartCoroutine(GenericSpellCastButtonCoolDownDelay(healSpellCooldown, _healSpellButtonInGame, kingScript._healSpellCount));
					//after hitting, disable button
					_healSpellButtonInGame.GetComponent<Button>().interactable = false;
				}
			}
		}

		//toggle fake ads completion toggle button, on change
		public void ToggleFakeAdsComplete_click()
		{
			_gameManager._fakeAdsCompleted = _toggleFakeAdsComplete.isOn;
		}

		//turn on and off healthbar toggle button, on change
		public void ToggleHealthBar_click()
		{
			//on screen toggle is true, tract actual toggle is false, so we have to consistent
			bool showHealthBar = !_toggleHealthBar.isOn;
			ToggleHealthBar(showHealthBar);

			//if it is show debug mode , give another immortal cheat for the king
			if(_gameManager._showExtraDebugInfo && Time.timeScale == 0)
			{
				_gameManager._player.GetKingScript()._currentHealth = _gameManager._player.GetKingScript()._maxHealth;
			}
		}

		//Turn on or off health bar by value
		public void ToggleHealthBar(bool value)
		{
			foreach (GameObject playerGO in _gameManager._playerUnits) {
				if(!GameBaseUnitScript.IsDead(playerGO))
				{
					Transform healthBarTransform = playerGO.transform.FindChild("HealthBar");
					if(healthBarTransform)
						healthBarTransform.gameObject.SetActive(value);
				}
			}

			foreach (GameObject creepGO in _gameManager._CreepLevelUnits) {
				if(!GameBaseUnitScript.IsDead(creepGO))
				{
					Transform healthBarTransform = creepGO.transform.FindChild("HealthBar");
					if(healthBarTransform)
					healthBarTransform.gameObject.SetActive(value);
				}
			}
		}

		//turn on and off boost performance toggle button, on change
		public void ToggleBoostPerformance_Click()
		{
			bool enableBoostPerformance = false;

			if(_toggleBoostPerformance)
				enableBoostPerformance = _toggleBoostPerformance.isOn;
			
			ToggleBoostPerformance(enableBoostPerformance);
		}

		//Turn on or off boost performance
		public void ToggleBoostPerformance(bool value)
		{

			if(value)
			{
				//enable boost performance
				_gameManager._boostPerformance = true;

				//disable terrain
				if(_terrain)
				_terrain.SetActive(false);

				//activate golden background for king floor
				_KingFloorAndPaddingWithImg.SetActive(true);
				

			}
			else
			{
				//disable boost performance
				//enable terrain, don't deactivate since the actual start menu terrain has to stay there
				if(_terrain)
				_terrain.SetActive(true);

				//de-activate golden background for king floor
				_KingFloorAndPaddingWithImg.SetActive(false);
				//disable boost performance
				_gameManager._boostPerformance = false;
			}
		}

		//set active of info panel
		public void InfoPanelBtn_Click()
		{

			if(_infoPanel.activeInHierarchy)
			{
				StartCoroutine(GenericCloseButtonClickDelay(0.55f, _infoPanel, false));
			}
			else
			{
				_infoPanel.SetActive(true);
			}
		}

		//set active of credit panel
		public void CreditPanelBtn_Click()
		{
			if(_creditPanel.activeInHierarchy)
			{
				StartCoroutine(GenericCloseButtonClickDelay(0.55f, _creditPanel, false));
			}
			else
			{
				_creditPanel.SetActive(true);
			}
		}

		#region AdjustPlayerUnitHPFactorHandler
		//handle any change in player HP factor
		public void AdjustPlayerUnitHPFactor_TextChanged()
		{
			// Text that does not parse resets the factor to 1, so partial input such as "." falls
			// back to the default.
			if(!float.TryParse(_playerUnitHPInputField.text, out GameManager._adjustPlayerUnitHPFactor))
			{
				GameManager._adjustPlayerUnitHPFactor = 1f;
			}
		}
		#endregion

		#region AdjustCreepAttackDamageFactorHandler
		//handle any change in creep attack damage unit factor
		public void AdjustCreepAttackDamageFactor_TextChanged()
		{
			if(!float.TryParse(_creepUnitDamageInputField.text, out GameManager._adjustCreepAttackDamageFactor))
			{
				GameManager._adjustCreepAttackDamageFactor = 1f;
			}
		}
		#endregion

		#region AdjustCreepSpawnAttackDamageFactorHandler
		//handle any change in creep spawn attack damage factor
		public void AdjustCreepSpawnAttackDamageFactor_TextChanged()
		{
			if(!float.TryParse(_creepSpawnUnitDamageInputField.text, out GameManager._adjustSpawnAttackDamageFactor))
			{
				GameManager._adjustSpawnAttackDamageFactor = 1f;
			}
		}
		#endregion

		#region GenericComponentDelayInvoke
		//delay the camera settings 
		public static System.Collections.IEnumerator GenericComponentDelay(float delay, Camera t, bool active = false)
		{
			yield return new WaitForSeconds(delay);

			t.enabled = active;
		}

		//delay the animation stuffs 
		public static System.Collections.IEnumerator GenericComponentDelay (float delay, ParticleSystem t, bool stop = true)
		{
			yield return new WaitForSeconds(delay);

			if(stop)
				t.Stop(true);
			else
				t.Play(true);
		}

		//delay the closing of UI panel after player clicked close button
		public static System.Collections.IEnumerator GenericCloseButtonClickDelay(float delay, GameObject go, bool active = false)
		{
			yield return new WaitForSeconds(delay);
			// The panel's active state changes only after the delay, so its close can still be
			// heard or seen first.
			go.SetActive(active);
		}
		//delay the spell button disaable 
		public System.Collections.IEnumerator GenericSpellCastButtonCoolDownDelay(float delay, GameObject buttonGameObject, int count)
		{
			yield return new WaitForSeconds(delay);

			// count is the value captured when the spell was cast. Decrementing it here changes
			// only this coroutine's copy, never the king's counter. For example, a stomp cast with
			// 3 charges shows "02" after the cooldown.
			count--;
			buttonGameObject.GetComponent<Button>().interactable= true; 

			string newButtonGameObjectText = buttonGameObject.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text ;
			KingPlayerUnitScript kingScript = _gameManager._player._KingUnit.GetComponent<KingPlayerUnitScript>();

			//update spell count
			if(_healSpellButtonInGame == buttonGameObject)
			{
				// PadLeft(2,'0') keeps the number two digits wide, so later \d\d replacements
				// still find it. A count of 100 or more would write three digits, and the next
				// replace would match only part of them.
				newButtonGameObjectText = Regex.Replace(newButtonGameObjectText, @"\d\d", kingScript._healSpellCount.ToString().PadLeft(2,'0'));
				buttonGameObject.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text = newButtonGameObjectText;
				_healSpellButtonInGame.GetComponent<Button>().interactable= kingScript._healSpellCount > 0;

				//reset cooldown for heal
				kingScript._allowHealSpell = false;

			}
			else
			{	
				//only enable if we don't have to re-activate heal button, since both buttons will share the same cooldown time.
				if(_stompSpellButtonInGame == buttonGameObject)
				{
					//stomp spell
					_stompSpellButtonInGame.GetComponent<Button>().interactable= kingScript._stompSpellCount > 0;
				}
				else if(_lightningSpellButtonInGame == buttonGameObject)
				{
					//lightning spell
					_lightningSpellButtonInGame.GetComponent<Button>().interactable= kingScript._lightningSpellCount > 0;
				}
				else if(_immolationSpellButtonInGame == buttonGameObject)
				{
					//immolation spell
					_immolationSpellButtonInGame.GetComponent<Button>().interactable= kingScript._immolationSpellCount > 0;
				}
				else if(_armourSpellButtonInGame == buttonGameObject)
				{
					//armour spell
					_armourSpellButtonInGame.GetComponent<Button>().interactable= kingScript._armourSpellCount > 0;
				} 
				else if(_furySpellButtonInGame == buttonGameObject)
				{
					//fury spell
					_furySpellButtonInGame.GetComponent<Button>().interactable = kingScript._furySpellCount > 0;
				}

				// Only the first two-digit run in the label is replaced with the padded count. A
				// label without two adjacent digits is left unchanged.
				newButtonGameObjectText = Regex.Replace(newButtonGameObjectText, @"\d\d", count.ToString().PadLeft(2,'0'));
				buttonGameObject.GetComponent<Button>().transform.GetChild(0).GetComponent<Text>().text = newButtonGameObjectText;
			}

		}
		#endregion

		//show unit info
		#region UnitInfo
		public void UnitDetailsInfo(int selectedUnitIndex)
		{
			GameObject unitReference = _gameManager._playerUnitsFromResource.Where(x => x.GetComponent<GameBaseUnitScript>()._prefabName == _gameManager.GetRandomPlayerUnitList()[selectedUnitIndex]).First();
			_unitInfoText.text = _gameManager.GetUnitTextInfo(unitReference.GetComponent<GameBaseUnitScript>(), System.Environment.NewLine, true);
		}
		#endregion

		//Update UI text in screen
		public void UpdateInfoTopScreenForBothInBuildAndInGame()
		{
			// The creep resource list must have an entry for every level index. Otherwise this
			// indexing throws.
			CreepUnitScript chosenCreepUnitScript = _gameManager._creepsUnitsFromResource[_gameManager._player._CurrentLevel].GetComponent<CreepUnitScript>();

			var creepSpellName = _gameManager.GetCurrentCreepLevelSpellName();

			var tempAttackType = chosenCreepUnitScript._attackType;
			var tempArmourType = chosenCreepUnitScript._armourType;

			if(_gameManager._gameLevelMode == GameLevelMode.NormalMix)
			{
				tempAttackType = _gameManager._attackTypeCreepListInMixMode[_gameManager._player._CurrentLevel];
				tempArmourType = _gameManager._armourTypeCreepListInMixMode[_gameManager._player._CurrentLevel];
			}

			// The interest value is shown as two integer and two decimal digits, so 5.5 becomes
			// "05.50".
			_interestValueTextInBuild.text = string.Format("{0:00.00}", _gameManager._player._BankInterest);
			_goldValueTextInBuild.text = Math.Truncate(_gameManager._player._TotalCurrentGoldValue).ToString();
			_levelInfoTextInBuild.text = string.Format("Level {0}: {1}/{2}", _gameManager._player._CurrentLevel + 1 , tempAttackType, tempArmourType);
			_levelNameTextInBuild.text = string.Format("Name/Ability: {0}", chosenCreepUnitScript._name + "/" + creepSpellName); 
			_totalBuildValueTextInBuild.text = string.Format("Total build value: {0}", _gameManager._player._TotalBuildValueForScorePurpose.ToString()); 

			_interestTextInGame.text = string.Format("{0:00.00}", _gameManager._player._BankInterest);
			_goldValueTextInGame.text = Math.Truncate(_gameManager._player._TotalCurrentGoldValue).ToString();
			_levelInfoTextInGame.text = string.Format("Level {0}: {1}/{2}", _gameManager._player._CurrentLevel + 1 , tempAttackType, tempArmourType);
			_levelNameTextInGame.text = string.Format("Name/Ability: {0}", chosenCreepUnitScript._name + "/" + creepSpellName); 
		}


		//show creepUnit for completing one level
		public void ShowCompleteLevelMessage(int nextlevel)
		{
			GameObject unitReference = _gameManager._creepsUnitsFromResource[nextlevel];
			_completeLevelInfoText.text = string.Format("Complete Level: {0} !!!", nextlevel);
			_creepUnitInfoText.text = _gameManager.GetCreepUnitTextInfo(unitReference.GetComponent<CreepUnitScript>(), System.Environment.NewLine); 
		}

		//show creepUnit for completing one level
		public void ShowInfoLevelMessageInBuild(int nextlevel)
		{
			_messageLevelInfoTextInBuild.text = string.Format("Level {0}: ({1} Mode)", nextlevel+1, _gameManager._gameLevelMode.ToString());
			GameObject unitReference = _gameManager._creepsUnitsFromResource[nextlevel];

			_creepLevelInfoTextInBuild.text = _gameManager.GetCreepUnitTextInfo(unitReference.GetComponent<CreepUnitScript>(), System.Environment.NewLine); 
		}

		public void ShowGameOverText(bool hasWon, bool quit = false)
		{

			string additionalNote = string.Empty;
			if(hasWon)
			{
				if(_gameManager._gameLevelMode == GameLevelMode.Kid)
				{
					// In Kid mode, a win reports the current level as the number completed, while
					// other modes use the total level count.
					additionalNote = string.Format("Completed all {0} levels",_gameManager._player._CurrentLevel);
				}
				else
					additionalNote = string.Format("Completed all {0} levels",_gameManager._player._TotalLevel);
				_headingTextGameOver.text = string.Format("Congratulations !!! ({0} Mode)", _gameManager._gameLevelMode.ToString());
				_descriptionTextGameOver.text = "You have defended your kingdom. " + Environment.NewLine + "This is just a beginning, try a different Game Mode !!!";
				//completing all levels will represent 50,000 score and completing all levels can represent a price of 200,000(half of 500,000 total score)
				_gameManager._player._BuildValueScore += 50000;
				_gameManager._player._BonusValueScore += 50000;
				_gameManager._player._InterestValueScore += 50000;
				_gameManager._player._LevelValueScore += 50000;
				_gameManager._player._TotalScore += 200000;

			}
			else
			{
				additionalNote = string.Format("Reached to level {0}",_gameManager._player._CurrentLevel + 1);
				_headingTextGameOver.text = string.Format("Game Over !!! ({0} Mode)", _gameManager._gameLevelMode.ToString());
				if(quit)
				{
					_descriptionTextGameOver.text = "You have quit your mission. Try again next time.";
				}
				else
					_descriptionTextGameOver.text = "You have failed your mission. Try again next time.";

				// Creeps still alive at the loss are counted as leaks.
				_gameManager._player._totalCreepLeaksOverall += _gameManager._CreepLevelUnits.Count(x => !GameBaseUnitScript.IsDead(x));
			}


			//the current game time
			string hours = ((int)(Time.timeSinceLevelLoad / 3600)).ToString().PadLeft(2,'0');
			// Time is split into padded h:m:s. For example, 3725 s gives 01:02:05.
			string minutes = ((int)(Time.timeSinceLevelLoad / 60) % 60).ToString().PadLeft(2,'0');
			string seconds = ((int)(Time.timeSinceLevelLoad % 60)).ToString ().PadLeft(2,'0');

			// additionalNote is joined into the format string, so braces inside it would break
			// string.Format. Argument {0} is supplied but never used.
			_StatiticScrollViewText.text = string.Format(additionalNote + "\n\rTotal Income = {1}\n\rTotal Build Value = {2}\n\rTotal % Interest = {3}\n\rTotal number of creeps killed = {4}" 
				+ "\n\rTotal number of creeps leaked to King = {5}\n\rGold received from Interest = {6}\n\rGold lost from leak to King = {7}\n" +
				"Total time = {8}",
				(_gameManager._player._CurrentLevel+1), Math.Truncate(_gameManager._player._TotalGoldInOverallGameForScorePurpose), Math.Truncate(_gameManager._player._TotalBuildValueForScorePurpose), _gameManager._player._BankInterest, _gameManager._player._totalCreepKillWithnoLeak, _gameManager._player._totalCreepLeaksOverall, (int)_gameManager._player._totalGoldGainForInterestForScorePurpose, (int)_gameManager._player._totalGoldLostForLeakForScorePurpose, (hours + ":" + minutes +":"+ seconds) + " (" + (_gameManager._showExtraDebugInfo ? _gameManager._displayCompleteAdsCount.ToString() :string.Empty) + ")");

			//update the total score
			_gameOverPanel.transform.FindChild("BuildScoreValueText").GetComponent<Text>().text = Math.Truncate(_gameManager._player._BuildValueScore).ToString();
			_gameOverPanel.transform.FindChild("BonusScoreValueText").GetComponent<Text>().text = Math.Truncate(_gameManager._player._BonusValueScore).ToString();
			_gameOverPanel.transform.FindChild("InterestScoreValueText").GetComponent<Text>().text = Math.Truncate(_gameManager._player._InterestValueScore).ToString();
			_gameOverPanel.transform.FindChild("LevelScoreValueText").GetComponent<Text>().text = Math.Truncate(_gameManager._player._LevelValueScore).ToString(); 
			_totalScoreTextGameOver.text = Math.Truncate(_gameManager._player._TotalScore).ToString(); 
		}

		//set the canvas to active or not
		public void SetActiveCanvas(GameStatusMode gm)
		{
			// Each GameStatusMode value is used as an index into UIGameCanvas, so the canvas order
			// in the inspector must match the enum order. Exactly one canvas is enabled and the
			// rest are disabled. A mode with no matching slot disables every canvas and leaves
			// _currentCavas unchanged. Null slots are skipped.
			int value = (int)gm;
			//disable everything but one thing
			for (int i = 0; i < UIGameCanvas.Length; i++)
			{
				if(i == value)
				{
					//enable the one we need
					_currentCavas = UIGameCanvas[i];

					if(_currentCavas)
						_currentCavas.enabled = true;
				}
				else
				{
					//disable everything else
					Canvas tempCanvas = UIGameCanvas[i];
					if(tempCanvas)
						tempCanvas.enabled = false;
				}
			}
		}
	}
}
