// The start's scene table: what Unity's build settings and scene files would hold. No scene file exists, so each
// scene is its root objects, made with the classes that the code names as that scene's roots (notes/jobs.md §1.2).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Start
{
	public static class SceneTable
	{
		// Each scene: its name, then its objects as "[-]Parent/Name[#Tag]:Component,Component" ("-": made inactive), and its
		// wiring as "Path>field=Path" (the field of a component on the first object gets the second object, or its component
		// of the field's type; a path the scene does not make names an object kept from the scene before). Index 0 is StartUp.
		static readonly string[][] Scenes =
		{
			new[] { "StartUp", "StartUp:StartUp", "-NCMBManager:", "-NCMBSettings:", "CommonUIRoot:CommonUIRoot",
				"CommonUIRoot/FadeManager:FadeManager,UI2DSprite", "CommonUIRoot/LoadingIcon:LoadingIcon",
				"CommonUIRoot/FrontmostCamera:FrontmostCamera,Camera", "CommonUIRoot/CommonAudio:CommonAudio,AudioManager",
				"CommonUIRoot/XUIManager:XUIManager",
				"CommonUIRoot/XUIManager/XUILocalResources:", "CommonUIRoot/XUIManager/XUILocalResources/font:",
				"CommonUIRoot/XUIManager/XUILocalResources/animator:", "AssetBundleManager:AssetBundleManager", "NativeGameService:NativeGameService" },
			new[] { "Title", "TitleRoot:TitleRoot,ServerConnect", "TitleRoot/TitleBG:OnEventSendMessage", "TitleRoot/TitleBG>MyReceiver=TitleRoot",
				"TitleRoot/MyButtonsObject:", "TitleRoot/MyButtonsObject/IDConnectButton:OnEventSendMessage",
				"TitleRoot/MyButtonsObject/IDConnectButton>MyReceiver=TitleRoot" },
			new[] { "Maintenance", "MaintenanceRoot:MaintenanceRoot" },
			new[] { "DataCheck", "DataCheckRoot:DataCheckRoot" },
			new[] { "Tutorial", "TutorialRoot:TutorialRoot" },
			new[] { "Tutorial_Agreement", "TutorialAgreement:TutorialAgreement", "TutorialAgreement/MyConsentWindowObject:", "TutorialAgreement/MyConsentWindowObject/ConsentYes:OnEventSendMessage",
				"ConsentYes>MyReceiver=TutorialAgreement", "TutorialAgreement/MyConsentWindowObject/ConsentNo:OnEventSendMessage", "ConsentNo>MyReceiver=TutorialAgreement",
				"TutorialAgreement/MyConfirmationCameraObject:", "TutorialAgreement/MyConfirmationCameraObject/MyConfirmationWindowObject:",
				"TutorialAgreement/MyConfirmationCameraObject/MyConfirmationWindowObject/ConfirmationYes:OnEventSendMessage", "ConfirmationYes>MyReceiver=TutorialAgreement",
				"TutorialAgreement/MyConfirmationCameraObject/MyConfirmationWindowObject/ConfirmationNo:OnEventSendMessage", "ConfirmationNo>MyReceiver=TutorialAgreement" },
			new[] { "FirstDownload", "FirstDownloadRoot:FirstDownloadRoot", "LoadingAtlas:AssetBundleLoadAtlas" },
			new[] { "Prologue", "PrologueRoot:PrologueRoot" },
			new[] { "Story", "StoryManager:StoryManager", "StoryManager/mListRootObj:", "StoryManager/mListRootObj/mBackLogManager:BackLogManager" },
			new[] { "BattleLoad", "BattleLoadAsync:BattleLoadAsync" },
			new[] { "Battle", "BattleController:BattleController", "BattleManager#BattleManager:Battle.BattleManager_Script,EffectManager_Script,PointItemManager",
				"BattleManager>mBattleRoot=BattleRoot",
				"-BattleManager/SkillMenuSelect:SkillMenuSelect", "BattleManager/SkillBack:SkillBack", "BattleManager/SkillFront:SkillBack", "TouchManager:TouchManager" },
			new[] { "BattleEndScene", "BattleEndScene:BattleEndScene" },
			new[] { "Tutorial_NameEntry", "TutorialNameEntry:TutorialNameEntry" },
			new[] { "Tutorial_Login", "TutorialLogin:TutorialLogin,ServerConnect" },
			new[] { "MyPage", "MenuRoot:MenuRoot", "MainMenu:MainMenu", "MainMenu/CardList:CardList", "MainMenu/CardList/PartyMod:OnClickCallAction",
				"MainMenu/CardList/Evolution:OnClickCallAction", "MainMenu/CardList/PowerUp:OnClickCallAction", "MainMenu/CardList/Sale:OnClickCallAction",
				"MainMenu/CardList/SortFrame:OnClickCallAction", "MainMenu/CardList/Summary:OnClickCallAction", "MainMenu/CardList/Summary2:OnClickCallAction",
				"MenuStatusBar:MenuStatusBar", "MenuFrame:MenuFrame",
				"BackGroundManager:BackGroundManager" },
			new[] { "FullDownload", "FullDownloadRoot:FullDownloadRoot" },
		};

		// What a prefab held that the code looks up by name: the prefab's name, then its objects, written as in a scene.
		static readonly string[][] Prefabs =
		{
		};

		public static void Register()
		{
			for (int i = 0; i < Scenes.Length; i++)
			{
				string[] scene = Scenes[i];
				EngineHost.RegisterScene(i, scene[0], () => Build(scene, null));
			}
			foreach (string[] prefab in Prefabs)
				EngineHost.RegisterPrefab(prefab[0], root => Build(prefab, root));
		}

		static void Build(string[] scene, GameObject root)
		{
			var made = new List<Component>();
			var objects = new Dictionary<string, GameObject>();
			for (int i = 1; i < scene.Length; i++)
			{
				if (scene[i].Contains('>'))
				{
					string[] wire = scene[i].Split('>', '=');
					GameObject target = objects.TryGetValue(wire[2], out GameObject own) ? own : GameObject.Find(wire[2]);
					foreach (Component c in objects[wire[0]].GetComponents<Component>())
					{
						FieldInfo f = c.GetType().GetField(wire[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
						if (f != null) f.SetValue(c, f.FieldType == typeof(GameObject) ? target : (object)target.GetComponent(f.FieldType));
					}
					continue;
				}
				string[] parts = scene[i].Split(':');
				bool inactive = parts[0].StartsWith("-");
				string[] tagged = parts[0].TrimStart('-').Split('#');
				string path = tagged[0];
				int slash = path.LastIndexOf('/');
				var go = new GameObject(path.Substring(slash + 1));
				if (slash >= 0) go.transform.SetParent(objects[path.Substring(0, slash)].transform);
				else if (root != null) go.transform.SetParent(root.transform);
				if (tagged.Length > 1) go.tag = tagged[1];
				if (inactive) go.SetActive(false);
				objects[path] = go;
				objects.TryAdd(go.name, go);
				foreach (string typeName in parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries))
				{
					Type type = Type.GetType(typeName + ", Game") ?? Type.GetType(typeName + ", Stubs") ?? Type.GetType("UnityEngine." + typeName + ", Stubs");
					if (type == null) { Debug.LogError("scene " + scene[0] + ": class " + typeName + " is not built"); continue; }
					made.Add(go.AddComponent(type));
				}
			}
			// What the scene file would have wired: a null field that names another root object, or the type of another root component.
			foreach (Component c in made)
				for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.GetValue(c) != null) continue;
						if (f.FieldType == typeof(GameObject) && objects.TryGetValue(f.Name, out GameObject named)) f.SetValue(c, named);
						else foreach (Component other in made)
							if (other != c && f.FieldType.IsInstanceOfType(other)) { f.SetValue(c, other); break; }
					}
		}
	}
}
