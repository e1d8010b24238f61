// The host (stand-in for the Unity player), written for this project: the prefabs that the
// game's scripts load by Resources path, as the object trees those scripts look up, with the
// serialized values they read. Art (materials, textures, sprites, sounds) is a blank placeholder
// named by its path. No game logic lives here.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs
{
	static Dictionary<string, UnityEngine.Object> loaded = new Dictionary<string, UnityEngine.Object>();

	/// <summary>Engine.ResourceLoader: a prefab by path; for an untyped load, art by its folder.</summary>
	public static UnityEngine.Object Load(string aPath, Type aType)
	{
		UnityEngine.Object obj;
		if (loaded.TryGetValue(aPath, out obj)) return obj;
		Engine.BuildingAsset = true;
		try
		{
			obj = Build(aPath);
			// Art is made up from the folder name alone, so any untyped path under these folders
			// gives a blank asset, where Unity's Resources.Load gives null when nothing is at that
			// path.
			if (obj == null && aType == null)
			{
				if (aPath.StartsWith("Materials/")) obj = new Material();
				else if (aPath.StartsWith("Textures/") || aPath.StartsWith("Sprites/")) obj = new Texture2D();
				else if (aPath.StartsWith("Sounds/")) obj = new AudioClip();
				if (obj != null) obj.name = aPath;
			}
		}
		finally
		{
			Engine.BuildingAsset = false;
		}
		if (obj != null) loaded[aPath] = obj;
		return obj;
	}

	static GameObject Build(string aPath)
	{
		GameObject root;
		switch (aPath)
		{
			case "Prefabs/FadeManager":
				root = Scenes.Obj("FadeManager", null, typeof(FadeManager));
				break;
			case "Prefabs/action/Confirm":
				root = Scenes.Obj("Confirm", null);
				Scenes.Txt("Text", Scenes.Obj("Message", root), "");
				Scenes.Btn("YesButton", root, null, "はい");
				Scenes.Btn("NoButton", root, null, "いいえ");
				break;
			case "Prefabs/action/Goal":
				root = Scenes.Obj("Goal", null);
				for (int i = 1; i <= 5; i++) Scenes.Btn(i.ToString(), root, null, i.ToString());
				break;
			case "Prefabs/action/Quit":
				root = Scenes.Obj("Quit", null);
				Scenes.Txt("Text", Scenes.Obj("Message", root), "ポーズ");
				Scenes.Btn("CancelButton", root, typeof(QuitCancelButton), "もどる");
				break;
			case "Prefabs/action/particle/PlayerStartPart":
				root = Scenes.Obj("PlayerStartPart", null, typeof(ParticleSystem));
				root.GetComponent<ParticleSystem>().lifetimeFrames = int.MaxValue;
				break;
			case "Prefabs/action/Particle/Damage":
			case "Prefabs/action/Particle/Guard":
				root = Scenes.Obj(aPath.Substring(aPath.LastIndexOf('/') + 1), null, typeof(ParticleSystem), typeof(SpriteRenderer), typeof(ActionOneshotParticle));
				break;
			case "Prefabs/action/Back":
				root = Scenes.Obj("Back", null, typeof(SpriteRenderer));
				root.GetComponent<SpriteRenderer>().sprite = Sprite(512, 256, aPath);
				break;
			case "Prefabs/action/Attack":
			case "Prefabs/action/AttackEnemy":
				root = Scenes.Obj(aPath.Substring(aPath.LastIndexOf('/') + 1), null, typeof(SpriteRenderer), typeof(ActionAttackObj));
				root.GetComponent<SpriteRenderer>().sprite = Sprite(16, 8, aPath);
				root.GetComponent<ActionAttackObj>().IsEnemy = aPath.EndsWith("Enemy");
				break;
			case "Prefabs/mapedit/ItemBase":
				root = Scenes.Obj("ItemBase", null, typeof(MapeditItemBase));
				var button = Scenes.Btn("Button", root, typeof(MapeditBlockSelButton), "");
				Scenes.Obj("Image", button).GetComponent<RectTransform>().sizeDelta = new Vector2(48, 48);
				break;
			case "Prefabs/mapedit/FuncItemBase":
				root = Scenes.Obj("FuncItemBase", null);
				Scenes.Btn("Button", root, null, "");
				Scenes.Btn("DelButton", root, null, "削除");
				break;
			case "Prefabs/mapedit/ProcessBase":
				root = Scenes.Obj("ProcessBase", null, typeof(Button));
				root.GetComponent<RectTransform>().sizeDelta = new Vector2(350, 45);
				Scenes.Txt("Text", root, "");
				break;
			case "Prefabs/mapedit/NumInput":
				root = Scenes.Obj("NumInput", null);
				Scenes.Txt("Text", Scenes.Obj("Number", root), "");
				foreach (string key in new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "." })
				{
					Scenes.Btn(key, root, typeof(MapeditNumButton), key).GetComponent<MapeditNumButton>().InputStr = key;
				}
				Scenes.Btn("Back", root, typeof(MapeditNumBackButton), "BS");
				Scenes.Btn("Minus", root, typeof(MapeditNumMinusButton), "-");
				Scenes.Btn("ok", root, null, "OK");
				break;
			case "Prefabs/mapedit/Confirm":
				root = Scenes.Obj("Confirm", null);
				Scenes.Txt("Text", Scenes.Obj("Message", root), "");
				Scenes.Btn("OkButton", root, null, "OK");
				Scenes.Btn("CancelButton", root, null, "キャンセル");
				break;
			case "Prefabs/mapedit/MsgCanvas":
				root = Scenes.Obj("MsgCanvas", null, typeof(Canvas));
				var panel = Scenes.Obj("Panel", root);
				Scenes.Txt("Message", panel, "");
				Scenes.Btn("Button", panel, null, "OK");
				break;
			default:
				return null;
		}
		root.name = aPath.Substring(aPath.LastIndexOf('/') + 1);
		return root;
	}

	static Sprite Sprite(float aWidth, float aHeight, string aPath)
	{
		var sprite = new Sprite();
		sprite.name = aPath;
		sprite.rect = new Rect(0, 0, aWidth, aHeight);
		return sprite;
	}
}
