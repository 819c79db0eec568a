// The host's part of a Unity player: starts the game server stand-in, points the game at it, registers
// the build list (scene 0, then one builder per GameScene name), loads scene 0, runs frames and carries
// out the typed commands that stand for a person's touches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Player {

	public class KotodamaPlayer : IDisposable {
		/// <summary>Frames run after a touch or an input, so that its effects show.</summary>
		public const int FramesPerCommand = 60;

		/// <summary>Frames run at the start.</summary>
		public const int FramesAtStart = 150;

		// each scene's controller object, with the components that the controller finds beside it,
		// and a GameMain as each game scene holds one
		static readonly Dictionary<string, string> controllers = new Dictionary<string, string> {
			{ "zero", "SceneZero" },
			{ "initialize", "InitializeMain" },
			{ "create_user", "CreateUserMain" },
			{ "first_download", "FirstDownloadMain" },
			{ "home", "HomeMain HomeBanner HomeAuditionInfo HomeLeagueInfo" },
			{ "loginbonus", "LoginbonusMain" },
			{ "story", "StoryMain" },
			{ "adv", "AdvMain" },
			{ "oshigoto", "WorkMain" },
			{ "audition", "AuditionMain" },
			{ "battle_title", "BattleTitleMain" },
			{ "minigame_title", "BattleTitleMain" },
			{ "battle2", "Btl2Main" },
			{ "league", "LeagueMain LeagueGameObject LeagueTop LeagueMatchList LeagueDeckDress LeagueMatchCheck LeaguePrize LeagueRanking AuditionProgress" },
			{ "room", "RoomMain" },
			{ "card_general", "CardGeneralMain" },
			{ "card_model", "CardModelMain" },
			{ "gacha", "GachaMain" },
			{ "shop", "ShopMain" },
			{ "report", "ReportMain ReportGameObject ReportProgress" },
			{ "friend", "FriendMain" },
			{ "manager", "ManagerMain" },
			{ "koetta", "KoettaMain" },
			{ "serial", "SerialMain" },
			{ "code_issue", "CodeIssueMain" },
			{ "create_character", "CreateCharacterMain" },
			{ "option", "OptionMain OptionGameObject OptionTestMessage" },
		};

		// the kind of asset in each of the game's resource folders (KotodamaCommon's file names); other names are prefabs
		static readonly Dictionary<string, Type> assetFolders = new Dictionary<string, Type> {
			{ "SE/", typeof(AudioClip) }, { "SELoop/", typeof(AudioClip) }, { "BGM/", typeof(AudioClip) },
			{ "Env/", typeof(AudioClip) }, { "Voice/", typeof(AudioClip) }, { "Motion/", typeof(RuntimeAnimatorController) },
			{ "BGMaterial/", typeof(Material) }, { "CardImg/", typeof(Texture2D) }, { "CardImgLsize/", typeof(Texture2D) },
			{ "IconTexture/", typeof(Texture2D) }, { "GachaImg/", typeof(Texture2D) }, { "BoxGachaImg/", typeof(Texture2D) },
			{ "BGThumbnail/", typeof(Texture2D) }, { "Scenario/", typeof(TextAsset) }, { "BGMList/", typeof(TextAsset) },
		};

		static Type AssetType(string path) {
			foreach (KeyValuePair<string, Type> folder in assetFolders) {
				if (path.StartsWith(folder.Key) || path.Contains("/" + folder.Key)) return folder.Value;
			}
			return null;
		}

		// the names that the scenes give to objects whose code looks for their names (KotodamaModel: the model view
		// is "Adv" and its characters "Chara01".."Chara04"), by component type or component type.field
		static readonly Dictionary<string, string> sceneObjectNames = new Dictionary<string, string> {
			{ "CardModelView", "Adv" }, { "CardModelView.chara01Obj", "Chara01" }, { "CardModelView.chara02Obj", "Chara02" },
			{ "CardModelView.chara03Obj", "Chara03" }, { "CardModelView.chara04Obj", "Chara04" },
		};

		// the buttons that a scene wires in its inspector to a method of a component, by component type.button field
		static readonly Dictionary<string, string> sceneClicks = new Dictionary<string, string> {
			{ "OptionGameObject.slowButton", "ChangeSlowTextSpeed" }, { "OptionGameObject.normalButton", "ChangeNormalTextSpeed" },
			{ "OptionGameObject.fastButton", "ChangeFastTextSpeed" },
		};

		// the tag of the state that an animator of the scenes rests in when nothing is on (the controller's, see Animator.restTag),
		// by AnimatorPlayController type or component type.field
		static readonly Dictionary<string, string> animatorRests = new Dictionary<string, string> {
			{ "LoginbonusMain.animCtrl", "patternStart" }, { "RewardWindowController2", "BaseWait" },
		};

		// the fields that the scenes leave unassigned, by "Type.field" (a card list without its own sort and filter window,
		// the fourth character's buttons)
		static readonly string[] sceneUnassigned = {
			"CardViewControll.SortFilterScript", "CardViewControll.SortFilterOpenBtn", "CardViewControll.SortFilterOpenLabel", "CardViewControll.extraFilterOnOff",
			"CreateUserGameObject.step3Ch04Btn", "CreateCharacterGameObject.step1Ch04Btn",
		};

		// the lists of objects that the scenes and their prefabs fill in the inspector, by component type.field: their number,
		// and the name before each one's number when the code reads it (PlayerLoop.sceneLists)
		static readonly Dictionary<string, string> sceneLists = new Dictionary<string, string> {
			// room: the eight types' labels and gauges
			{ "RoomStatus.paramLabelList", "8" }, { "RoomStatus.addParamLabelList", "8" }, { "RoomStatus.subParamLabelList", "8" },
			{ "RoomStatusWindow.typeGaugeList", "8" }, { "RoomDressInfomation.subTypeList", "8" },
			// room: the dress's name, its ability slots and their delete buttons (the code reads their number from "btnDel1"...), a coordinate's dress icons
			{ "RoomDressInfomation.DressNameLabelList", "1" }, { "AbilityIconYard.abilityYardList", "3" },
			{ "RoomDressInfomation.deleteBtnList", "3 btnDel" }, { "RoomDressSetItem.iconYardList", "10" },
			// lesson and cards: the result cards, the card windows, the sell window, the deck's locks and the filter's buttons
			{ "GachaGameObject.resultCardYardList", "10" }, { "CardGeneralWindowList.cardYardList", "4" }, { "CardGeneralEtcList.sellWindowCardYard", "10" },
			{ "CardGeneralDeckList2.lockBtnList", "5" }, { "CardGeneralDeckList2Filter.rareOnOffBtnList", "6" }, { "CardGeneralDeckList2Filter.costOnOffBtnList", "9" },
			{ "CardGeneralDeckList2Filter.sortOnOffBtnList", "6" }, { "CardGeneralDeckList2Filter.typeOnOffBtnList", "8" }, { "CardGeneralDeckList2Filter.attrOnOffBtnList", "4" },
			// battle and audition: the hand, lives, wins, field cards, chain icons, the card window's colours, the audition's mode tabs
			{ "Btl2UiStatus.cardYardList", "5" }, { "Btl2UiStatus.lifeIconList", "5" }, { "Btl2UiStatus.WinIconList", "2" },
			{ "Btl2UiFieldCard.cardYardList", "5" }, { "Btl2GameObject.chainIconList", "9" }, { "Btl2UiCardInfoWindow.attrObjList", "4" },
			{ "AuditionUiStep2.step2NormalButtonList", "1" }, { "AuditionUiStep2.step2EventButtonListList", "1" },
			{ "AuditionUiStep2.step2TutorialButtonListList", "1" }, { "AuditionUiStep2.step2BattleButtonListList", "1" },
			// story: the three characters' images
			{ "StoryGameObject.ChImgList", "3" },
			// room, create_user and create_character: the character's profile
			{ "CharactorProfile.profLabelList", "1" },
		};

		// the values that the scenes give in the inspector to the object made for a field, by component type.field.member (PlayerLoop.sceneValues)
		static readonly Dictionary<string, string> sceneValues = new Dictionary<string, string> {
			// room: the coordinates' banner stays where the player puts it; the labels' texts with their numbers (data/room/m_Text)
			{ "RoomDressSetWindow.scrBanner.changeBannerTime", "0" },
			// the deck and dress banners of the audition, the league and work stay where the player puts them; the dress page's name is its coordinate's (data/room/m_Text)
			{ "UserDeckSelect.deckBanner.changeBannerTime", "0" }, { "UserDressSelect.dressBanner.changeBannerTime", "0" },
			{ "UserDressSelect.dressLabel.textId", "150207" },
			// the card filter starts with every rarity, cost, type and attribute shown
			{ "CardGeneralDeckList2Filter.rareOnOffBtnList.nowSwitch", "True" }, { "CardGeneralDeckList2Filter.costOnOffBtnList.nowSwitch", "True" },
			{ "CardGeneralDeckList2Filter.typeOnOffBtnList.nowSwitch", "True" }, { "CardGeneralDeckList2Filter.attrOnOffBtnList.nowSwitch", "True" },
			// home: the BP and league BP labels (data/home/m_Text)
			{ "HomeAuditionInfo.auditionStamina.textId", "50601001" }, { "HomeAuditionInfo.auditionRecoverTime.textId", "50601002" },
			{ "HomeLeagueInfo.leagueStamina.textId", "50601001" }, { "HomeLeagueInfo.leagueRecoverTime.textId", "50601002" },
			{ "RoomStatus.pointLabel.textId", "150201" }, { "RoomStatus.rankLabel.textId", "150202" }, { "RoomStatus.relashipLabel.textId", "150203" },
			{ "RoomRelashipGauge.relashipLabel.textId", "150203" }, { "RoomStatusWindow.extraPointLabel.textId", "150204" },
			{ "RoomStatusWindow.limitPointLabel.textId", "150205" }, { "RoomComponentIcon.numLabel.textId", "150206" },
			// an icon's count is hidden until the code sets one (NumIconSetting): the reward windows' dress icons have none
			{ "RoomComponentIcon.numIconYard.active", "False" },
			{ "RoomDressSetItem.titleLabel.textId", "150207" }, { "RoomDressSetWindow.OpenLimitLabel.textId", "150208" },
			{ "RoomDressInfomation.deleteAfterClystalLabel.textId", "150209" }, { "RoomDressAbilityListWindow2.afterItemNumLabel.textId", "150210" },
			{ "RoomDressAbilityListWindow2.afterCrystalNumLabel.textId", "150211" },
			// room, create_user and create_character: the profile, the second text of the character's row (data/m_Text)
			{ "CharactorProfile.profLabelList.textNo", "2" },
			// cards: the card window's level, price and crystals, the sale's total, the running cost and count, the number of cards, the deck's name (data/cards/m_Text; 50200000: the number alone)
			{ "CardGeneralCardList.windowInfo02.textId", "110201" }, { "CardGeneralCardList.windowInfo03.textId", "110202" }, { "CardGeneralCardList.windowInfo04.textId", "110205" },
			{ "CardGeneralEtcList.sellWindowCostLabel.textId", "50200000" }, { "CardGeneralEtcList.ConvertCostLabel.textId", "50200000" },
			{ "CardGeneralEtcList.SellCostLabel.textId", "50200000" }, { "CardGeneralEtcList.SellCountLabel.textId", "110206" }, { "CardGeneralEtcList.ConvertCountLabel.textId", "110206" },
			{ "CardViewControll.CardNumLabel.textId", "110203" }, { "CardGeneralDeckItem.DeckNameLabel.textId", "110204" },
			// friends: a row's production name and level, the numbers of friends and offers (data/league/m_Text; 50200000: the text alone)
			{ "FriendListComponent.productLabel.textId", "50200000" }, { "FriendListComponent.levelLabel.textId", "60009021" },
			{ "FriendGameObject.friendNumLabel1.textId", "60009020" }, { "FriendGameObject.friendNumLabel2.textId", "60009020" },
			{ "FriendGameObject.friendNumLabel3.textId", "60009020" }, { "FriendGameObject.friendNumLabel4.textId", "60009020" },
			{ "FriendGameObject.friendNumLabel5.textId", "60009020" }, { "FriendComponent.plusText.textId", "50200000" },
			// league: an enemy's or ranker's production name and level, as the friend rows
			{ "LeagueComponent.productLabel.textId", "50200000" }, { "LeagueComponent.levelLabel.textId", "60009021" },
			// work: the job window's state, the running job's mini game and time ticket buttons, a locked slot's price (data/work/m_Text)
			{ "WorkGameObject.WorkInfoLabelState.textId", "120003" }, { "WorkGameObject.Menu2AuditionInfoLabel.textId", "120004" },
			{ "WorkGameObject.MenuListPaymentLabel.textId", "120005" }, { "WorkTopComponent.lockPriceLabel.textId", "120006" },
			// create_character: each character's level, time since play, story and relationship, the button, the keys left (data/m_Text)
			{ "CreateCharacterGameObject.step1Ch01Info01.textId", "50903070" }, { "CreateCharacterGameObject.step1Ch01Info02.textId", "50903071" },
			{ "CreateCharacterGameObject.step1Ch01Info03.textId", "50903072" }, { "CreateCharacterGameObject.step1Ch01Info04.textId", "50903073" },
			{ "CreateCharacterGameObject.step1Ch02Info01.textId", "50903070" }, { "CreateCharacterGameObject.step1Ch02Info02.textId", "50903071" },
			{ "CreateCharacterGameObject.step1Ch02Info03.textId", "50903072" }, { "CreateCharacterGameObject.step1Ch02Info04.textId", "50903073" },
			{ "CreateCharacterGameObject.step1Ch03Info01.textId", "50903070" }, { "CreateCharacterGameObject.step1Ch03Info02.textId", "50903071" },
			{ "CreateCharacterGameObject.step1Ch03Info03.textId", "50903072" }, { "CreateCharacterGameObject.step1Ch03Info04.textId", "50903073" },
			{ "CreateCharacterGameObject.step1Ch04Info01.textId", "50903070" }, { "CreateCharacterGameObject.step1Ch04Info02.textId", "50903071" },
			{ "CreateCharacterGameObject.step1Ch04Info03.textId", "50903072" }, { "CreateCharacterGameObject.step1Ch04Info04.textId", "50903073" },
			{ "CreateCharacterGameObject.step1Ch01Info02.textMode", "TimeSpan" }, { "CreateCharacterGameObject.step1Ch02Info02.textMode", "TimeSpan" },
			{ "CreateCharacterGameObject.step1Ch03Info02.textMode", "TimeSpan" }, { "CreateCharacterGameObject.step1Ch04Info02.textMode", "TimeSpan" },
			{ "CreateCharacterGameObject.step2BtnLabel.textId", "50903074" }, { "CreateCharacterGameObject.releaseItemAfterLabel.textId", "50903075" },
			// home: the number of reports and presents; transfer code: the password's limit, a date (data/shop/m_Text)
			{ "HomeGameObject.reportCount.textId", "50200000" },
			{ "CodeIssueGameObject.issueTimeText.textId", "50606010" }, { "CodeIssueGameObject.issueTimeText.textMode", "DateTime" },
		};

		// where the scenes put the objects made for fields, by component type.field: "x y" pixels from the screen's centre or
		// their owner; a list's items that far apart (PlayerLoop.scenePlaces). Deck edit: the deck above the cards to change, four in a column
		static readonly Dictionary<string, string> scenePlaces = new Dictionary<string, string> {
			{ "CardGeneralDeckList2.cvCtrl", "0 450" }, { "CardGeneralDeckList2Filter.changeCvCtrl", "0 -50" }, { "CardGeneralWindowList.cardYardList", "0 -130" },
		};

		// the fields, by component type.field, whose object the scene shares (PlayerLoop.sceneShared): "" the one object of
		// their type that the scene holds, or the other field of the component whose object they are on too
		static readonly Dictionary<string, string> sceneShared = new Dictionary<string, string> {
			// room: its one character model, background and system window; the status points' window and its controller
			{ "RoomCostumeChange.cdModelView", "" }, { "RoomCostumeChange.kotodamaBG", "" }, { "RoomPresent.cdModelView", "" },
			{ "RoomPresent.kotodamaBG", "" }, { "RoomPreview.cdModelView", "" }, { "RoomPreview.kotodamaBG", "" },
			{ "RoomGameObject.systemWindow", "" }, { "RoomCostumeChange.systemWindowCtrl", "" }, { "RoomDressSetWindow.systemWindowCtrl", "" },
			{ "RoomPresent.systemWindowCtrl", "" }, { "RoomComponentIcon.numLabel", "numIconYard" },
			{ "RoomStatus.pointWindow", "pointWindowCtrl" },
			// home: the audition info's labels are those of home's fields
			{ "HomeAuditionInfo.auditionStamina", "auditionStamina" }, { "HomeAuditionInfo.auditionRecoverTime", "auditionRecoverTime" },
		};

		// scenes that run before the game's data and registration exist hold no GameMain (its Awake would send them back)
		static readonly string[] withoutGameMain = { "zero", "initialize", "create_user" };

		// the scenes' hidden templates (fields "Component.field", or a field's field, "/child/path" in it) and what they hold on their
		// components that a placeholder does not: "Component field=value ...", a value or, empty, a reference that the template leaves unset
		static readonly Dictionary<string, string> prefabFields = new Dictionary<string, string> {
			{ "KoettaUiStep2.PlayerObj", "KoettaTalkComponent CompType=PlayerTalk IconSpr= NameLabel=" },
			{ "KoettaUiStep2.TimeObj", "KoettaTalkComponent CompType=TimeLabel IconSpr= NameLabel=" },
			// the league's enemy: a template the scene holds hidden
			{ "LeagueMatchCheck.enemyInfo", "LeagueComponent" },
			// the card menu's item, by a field's field and a child's path: its title (a text each) and count (data/cards/m_Text)
			{ "CardGeneralGameObject.uiTopMenu.scrView.ScrollItem/Panel/LabelTitle", "UiLabelTextId textId=110207" },
			{ "CardGeneralGameObject.uiTopMenu.scrView.ScrollItem/Panel/Count/Label", "UiLabelTextId textId=110206" },
		};

		public readonly GameServer.Server server;

		/// <summary>Starts the server stand-in and sets the game up with its files in dataDir; Start runs it.
		/// The server keeps its state in serverState (by default in dataDir): another phone's start may share it.</summary>
		public KotodamaPlayer(string dataDir, string serverState = null) {
			Directory.CreateDirectory(dataDir);
			PlayerLoop.Reset();
			// Unity's Application.persistentDataPath and dataPath are read-only; these stubs let
			// the host set them.
			Application.persistentDataPath = Path.GetFullPath(dataDir);
			Application.dataPath = SourceFolder();
			// Unity's Resources has no placeholderType; it is a member of this stub only.
			Resources.placeholderType = AssetType;
			PlayerLoop.unassigned.UnionWith(sceneUnassigned);
			server = new GameServer.Server(Path.GetFullPath(serverState ?? Path.Combine(dataDir, "server.json")));

			// the game's server setting points at the stand-in on this machine
			KotodamaSetting.domain = server.Host;
			KotodamaSetting.abDomain = server.Host;

			RegisterScenes();
		}

		/// <summary>Loads scene 0 and runs the first frames, as a phone starts the game.</summary>
		public void Start() {
			Application.LoadLevel(0);
			Frames(FramesAtStart);
		}

		public static void RegisterScenes() {
			foreach (KeyValuePair<string, string> p in sceneLists) PlayerLoop.sceneLists[p.Key] = p.Value;
			foreach (KeyValuePair<string, string> p in sceneValues) PlayerLoop.sceneValues[p.Key] = p.Value;
			foreach (KeyValuePair<string, string> p in sceneShared) PlayerLoop.sceneShared[p.Key] = p.Value;
			foreach (KeyValuePair<string, string> p in scenePlaces) PlayerLoop.scenePlaces[p.Key] = p.Value;
			PlayerLoop.RegisterScene("zero", () => Build("zero"));
			foreach (string name in Enum.GetNames(typeof(GameScene))) {
				PlayerLoop.RegisterScene(name, () => Build(name));
			}
		}

		// scenes with no controller in the game's code: their only button, wired in the scene, goes home
		static readonly string[] withoutController = { "title", "item_list", "infomation", "create_user_v2", "create_character_v2" };

		static void Build(string scene) {
			if (!withoutGameMain.Contains(scene)) AddRoot(typeof(GameMain));
			// NGUI's camera, which draws and touches every layer: a unit is a screen pixel, the screen's centre at the origin
			Camera cam = PlayerLoop.NewPlaceholder("Camera", true).AddComponent<UICamera>().GetComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = Screen.height / 2f;
			cam.nearClipPlane = -10f;
			cam.farClipPlane = 10f;
			if (withoutController.Contains(scene)) {
				UIButton home = new GameObject("homeButton").AddComponent<UIButton>();
				EventDelegate.Add(home.onClick, () => SingletonMonoBehaviour<GameMain>.instance.CallScene(GameScene.home));
			}
			if (controllers.TryGetValue(scene, out string names)) {
				GameObject root = null;
				foreach (string name in names.Split(' ')) {
					Type type = typeof(GameMain).Assembly.GetType(name);
					if (type == null) continue;
					if (root == null) root = new GameObject(name);
					if (root.GetComponent(type) == null) PlayerLoop.AddSceneComponent(root, type);
				}
				if (root != null) {
					foreach (Component c in root.GetComponentsInChildren<Component>(true)) {
						foreach (KeyValuePair<string, string> n in sceneObjectNames) {
							string[] key = n.Key.Split('.');
							if (key[0] != c.GetType().Name) continue;
							GameObject named = key.Length == 1 ? c.gameObject : c.GetType().GetField(key[1]).GetValue(c) as GameObject;
							if (named != null) named.name = n.Value;
						}
						foreach (KeyValuePair<string, string> n in sceneClicks) {
							string[] key = n.Key.Split('.');
							if (key[0] != c.GetType().Name) continue;
							Component target = c;
							UIButton button = (c.GetType().GetField(key[1]).GetValue(c) as Component)?.GetComponent<UIButton>();
							if (button != null) EventDelegate.Add(button.onClick, () => target.GetType().GetMethod(n.Value).Invoke(target, null));
						}
						foreach (KeyValuePair<string, string> n in animatorRests) {
							string[] key = n.Key.Split('.');
							if (key[0] != c.GetType().Name) continue;
							AnimatorPlayController anim = (key.Length == 1 ? c : c.GetType().GetField(key[1]).GetValue(c)) as AnimatorPlayController;
							// Unity's Animator has no restTag; it is a member of this stub only.
							if (anim != null && anim.animator != null) anim.animator.restTag = n.Value;
						}
					}
					foreach (KeyValuePair<string, string> p in prefabFields) {
						string[] path = p.Key.Split(new[] { '/' }, 2), key = path[0].Split('.'), spec = p.Value.Split(' ');
						object field = root.GetComponent(typeof(GameMain).Assembly.GetType(key[0]));
						if (field == null) continue;
						foreach (string k in key.Skip(1)) field = field.GetType().GetField(k).GetValue(field);
						GameObject prefab = field as GameObject ?? ((Component)field).gameObject;
						prefab.SetActive(false);
						Component pc = (path.Length > 1 ? prefab.transform.Find(path[1]).gameObject : prefab).GetComponent(typeof(GameMain).Assembly.GetType(spec[0]));
						foreach (string[] f in spec.Skip(1).Select(f => f.Split('='))) {
							System.Reflection.FieldInfo fi = pc.GetType().GetField(f[0]);
							fi.SetValue(pc, f[1] == "" ? null : fi.FieldType.IsEnum ? Enum.Parse(fi.FieldType, f[1]) : Convert.ChangeType(f[1], fi.FieldType));
						}
					}
				}
			}
		}

		static void AddRoot(Type type) {
			PlayerLoop.AddSceneComponent(new GameObject(type.Name), type);
		}

		static string SourceFolder() {
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent) {
				if (File.Exists(Path.Combine(d.FullName, "src", "Kotodama.csproj"))) return Path.Combine(d.FullName, "src");
			}
			return Environment.CurrentDirectory;
		}

		public void Dispose() {
			server.Dispose();
		}

		public void Frames(int n) {
			for (int i = 0; i < n && !PlayerLoop.quitRequested; i++) PlayerLoop.Frame();
		}

		public string Scene { get { return Application.loadedLevelName; } }

		/// <summary>The first active object of that name, or of that path of names split by '/'.</summary>
		public GameObject Find(string path) {
			string[] names = path.Split('/');
			foreach (GameObject go in PlayerLoop.Objects()) {
				if (go.name != names[0] || !go.activeInHierarchy) continue;
				GameObject found = Descend(go, names, 1);
				if (found != null) return found;
			}
			return null;
		}

		// the nearest active object of the next name below go (the shallowest first), then the rest of the path below it
		static GameObject Descend(GameObject go, string[] names, int i) {
			if (i == names.Length) return go;
			List<GameObject> level = new List<GameObject> { go };
			while (level.Count > 0) {
				List<GameObject> below = new List<GameObject>();
				foreach (GameObject g in level) {
					foreach (Transform child in g.transform) {
						if (!child.gameObject.activeInHierarchy) continue;
						GameObject found = child.gameObject.name == names[i] ? Descend(child.gameObject, names, i + 1) : null;
						if (found != null) return found;
						below.Add(child.gameObject);
					}
				}
				level = below;
			}
			return null;
		}

		/// <summary>Carries out one typed command and returns what it prints.</summary>
		public string Execute(string line) {
			string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return "";
			GameObject go = parts.Length > 1 && parts[0] != "frames" ? Find(parts[1]) : null;
			switch (parts[0]) {
			case "frames":
				Frames(parts.Length > 1 ? int.Parse(parts[1]) : 1);
				return "";
			case "scene":
				return Scene;
			case "quit":
				PlayerLoop.quitRequested = true;
				return "";
			case "tap":
				if (go == null) return "no active object " + parts[1];
				UIButton button = go.GetComponents<UIButton>().FirstOrDefault();
				if (button != null && !button.isEnabled) return parts[1] + " is disabled";
				UICamera.Notify(go, "OnPress", true);
				UICamera.Notify(go, "OnPress", false);
				UICamera.Notify(go, "OnClick", null);
				// Unity's Input has no releaseFrame; it is a member of this stub only.
				Input.releaseFrame = Time.frameCount + 1;
				Frames(FramesPerCommand);
				return "";
			case "drag":
				if (go == null) return "no active object " + parts[1];
				string[] to = parts.Length > 2 ? parts[2].Split(' ') : new string[0];
				GameObject target = to.Length == 1 ? Find(to[0]) : null;
				if (to.Length != 2 && target == null) return to.Length == 1 ? "no active object " + to[0] : "drag <name> <target name or dx dy>";
				Vector3 from = ScreenPoint(go);
				Drag(go, from, target != null ? ScreenPoint(target) : from + new Vector3(float.Parse(to[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(to[1], System.Globalization.CultureInfo.InvariantCulture), 0f));
				return "";
			case "input":
				UIInput input = go != null ? go.GetComponents<UIInput>().FirstOrDefault() : null;
				if (input == null) return "no active input " + (parts.Length > 1 ? parts[1] : "");
				input.value = parts.Length > 2 ? parts[2] : "";
				input.Submit();
				Frames(FramesPerCommand);
				return "";
			case "select":
				if (go == null) return "no active object " + parts[1];
				string value = parts.Length > 2 ? parts[2] : "";
				UISlider slider = go.GetComponents<UISlider>().FirstOrDefault();
				UIPopupList popup = go.GetComponents<UIPopupList>().FirstOrDefault();
				UIScrollablePopupList scrollable = go.GetComponents<UIScrollablePopupList>().FirstOrDefault();
				if (slider != null) slider.value = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
				else if (popup != null) popup.value = value;
				else if (scrollable != null) scrollable.value = value;
				else return "no slider or popup list " + parts[1];
				Frames(FramesPerCommand);
				return "";
			case "show":
				if (go == null) return "no active object " + (parts.Length > 1 ? parts[1] : "");
				return Show(go);
			default:
				return "commands: tap <name>, drag <name> <target name or dx dy>, input <name> <text>, select <name> <value>, frames <n>, scene, show <name>, quit";
			}
		}

		/// <summary>Frames in which a drag's finger moves.</summary>
		public const int FramesPerDrag = 10;

		// the object's place on the screen, through the camera that draws its layer
		static Vector3 ScreenPoint(GameObject go) {
			Camera cam = NGUITools.FindCameraForLayer(go.layer);
			return cam != null ? cam.WorldToScreenPoint(go.transform.position) : Vector3.zero;
		}

		// a finger presses the object for a frame, moves to the end a step a frame (OnDrag with each step), and lets go
		void Drag(GameObject go, Vector3 from, Vector3 end) {
			// In Unity, Input.mousePosition is read-only and Input has no touching; these stubs
			// let the host set both.
			Input.mousePosition = from;
			Input.touching = true;
			UICamera.Notify(go, "OnPress", true);
			Frames(1);
			for (int i = 1; i <= FramesPerDrag; i++) {
				Vector3 step = from + (end - from) * ((float)i / FramesPerDrag) - Input.mousePosition;
				Input.mousePosition += step;
				UICamera.Notify(go, "OnDrag", new Vector2(step.x, step.y));
				Frames(1);
			}
			Input.touching = false;
			UICamera.Notify(go, "OnPress", false);
			Input.releaseFrame = Time.frameCount + 1;
			Frames(FramesPerCommand);
		}

		/// <summary>A label's text, a slider's or a popup list's value, a sound source's volume, or the object's active children with the texts of their labels.</summary>
		public static string Show(GameObject go) {
			UILabel label = go.GetComponents<UILabel>().FirstOrDefault();
			if (label != null) return label.text;
			UISlider slider = go.GetComponents<UISlider>().FirstOrDefault();
			if (slider != null) return slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture);
			UIPopupList popup = go.GetComponents<UIPopupList>().FirstOrDefault();
			if (popup != null) return popup.value ?? "";
			AudioSource source = go.GetComponents<AudioSource>().FirstOrDefault();
			if (source != null) return source.volume.ToString(System.Globalization.CultureInfo.InvariantCulture);
			StringBuilder sb = new StringBuilder();
			foreach (Transform child in go.transform) {
				if (!child.gameObject.activeInHierarchy) continue;
				string[] texts = child.gameObject.GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
				sb.AppendLine(texts.Length == 0 ? child.gameObject.name : child.gameObject.name + ": " + string.Join(" / ", texts));
			}
			return sb.ToString().TrimEnd();
		}
	}
}
