// The start: the title part of the "Hangar" scene: TitleManager, its menus, the store pages and the back button.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
	/// <summary>The title menus, each a screen found by path, with buttons wired to TitleManager's handlers.</summary>
	public static class TitleScene
	{
		public static void Build()
		{
			TitleManager tm = Kit.Add<TitleManager>("TitleManager");
			// Most buttons below pass this object as the target, and the last string names the
			// TitleManager handler to call, so each name must match a TitleManager method.
			GameObject t = tm.gameObject;
			tm.state = MenuState.Main;
			tm.gameManager = Kit.Path("GameManager");

			// The back button is made with no target and is then pointed at itself, so "Back" goes
			// to its own object, where the BackButton component sits.
			BackButton back = Scenes.Labelled<BackButton>(Kit.Screen<UIScreen>("Back").transform, "Back Button", null, "Back");
			back.target = back.gameObject;
			tm.backButton = back.gameObject;

			Transform main = Kit.Screen<UIScreen>("3D Menus/Main").transform;
			Scenes.Labelled(main, "Single Player", t, "SingleplayerPressed");
			Scenes.Labelled(main, "Multiplayer", t, "MultiplayerPressed");
			// The button labelled "Store" calls "RosterPressed", so the label and the handler name
			// differ.
			Scenes.Labelled(main, "Store", t, "RosterPressed");
			Scenes.Labelled(main, "Scores", t, "ScoresPressed");
			Scenes.Labelled(main, "Settings", t, "SettingsPressed");
			Scenes.Labelled(main, "More Games", t, "MoreInfoPressed");

			Transform widgets = Kit.Screen<UIScreen>("Widgets").transform;
			// The generic Labelled returns the added SessionMButtonUI, which is what lets the
			// count text be attached to it.
			SessionMButtonUI sm = Scenes.Labelled<SessionMButtonUI>(widgets, "SessionM", t, "SessionMPressed");
			sm.achievemntCountText = Kit.Text(sm.transform, "Count");

			Transform arcade = Kit.Screen<UIScreen>("Menus/Arcade").transform;
			Scenes.Labelled(arcade, "Team Match", t, "TeamMatchPressed");
			Scenes.Labelled(arcade, "Hotspots", t, "HotspotsPressed");
			Scenes.Labelled(arcade, "Practice", t, "PracticePressed");

			Transform mp = Kit.Screen<UIScreen>("Menus/Multiplayer").transform;
			Scenes.Labelled(mp, "Shootout", t, "ShootoutPressed");

			Transform settings = Kit.Screen<UIScreen>("Menus/Settings").transform;
			Kit.Text(settings, "Title", "Settings");
			Scenes.Labelled(settings, "Done", t, "DonePressed");
			Scenes.Labelled<UIToggleButton>(settings, "Mute", t, "MutePressed");

			Transform more = Kit.Screen<UIScreen>("Menus/More Games").transform;
			Kit.Text(more, "Title", "More Games");
			// Like the back button, Rate Us starts with no target, gets RateUsButton and is then
			// aimed at itself, so "ButtonPressed" reaches that component. The Leaderboard button
			// below follows the same pattern with ShowGameCenterButton.
			UIButton rate = Scenes.Labelled(more, "Rate Us", null, "ButtonPressed");
			rate.gameObject.AddComponent<RateUsButton>();
			rate.target = rate.gameObject;

			Transform hot = Kit.Screen<UIScreen>("Menus/Hotspots").transform;
			Kit.Text(hot, "Title", "Hotspots");
			Scenes.Labelled(hot, "Play", t, "PlayHotspotsPressed");
			UIButton board = Scenes.Labelled(hot, "Leaderboard", null, "ButtonPressed");
			board.gameObject.AddComponent<ShowGameCenterButton>();
			board.target = board.gameObject;
			TeamMatchScreen tms = Kit.Screen<TeamMatchScreen>("Menus/Team Match");
			Transform tmt = tms.transform;
			Kit.Text(tmt, "Title", "Team Match");
			tms.bottomText = Kit.Text(tmt, "Difficulty Text");
			tms.ourTeamRenderer = Kit.Renderer(Kit.Child(tmt, "Our Team").gameObject);
			tms.opponentTeamRenderer = Kit.Renderer(Kit.Child(tmt, "Opponent Team").gameObject);
			// Play reports to TitleManager, while the next, previous and difficulty buttons report
			// to the TeamMatchScreen itself.
			Scenes.Labelled(tmt, "Play", t, "PlayTeamMatchPressed");
			Scenes.Labelled(tmt, "Next Team", tms.gameObject, "NextTeamPressed");
			Scenes.Labelled(tmt, "Previous Team", tms.gameObject, "PreviousTeamPressed");
			// The Difficulty button calls "Category1Pressed", which is a different name from its
			// label.
			Scenes.Labelled(tmt, "Difficulty", tms.gameObject, "Category1Pressed");

			Store(t);
		}

		/// <summary>The store ("Menus/Store", shown by Playerboard): tabs, teams, dunks and coins pages, stats and unlock panels.</summary>
		static void Store(GameObject title)
		{
			Playerboard pb = Kit.Add<Playerboard>("Menus/Store");
			// This puts the store root on UILayer. Commands.CameraFor maps that layer to the
			// camera tagged "UICamera".
			Kit.SetLayer(pb.transform, Kit.UILayer);
			GameObject p = pb.gameObject;

			StoreManager sm = Kit.Add<StoreManager>("StoreManager");
			sm.characterTransform = Kit.Child(sm.transform, "Store Character");
			sm.characterTransform.position = new Vector3(0f, 0f, 0f);
			// The store character stands at the world origin and faces down -z.
			sm.characterTransform.rotation = Quaternion.LookRotation(new Vector3(0f, 0f, -1f));

			TeamsScreen teams = Kit.Screen<TeamsScreen>("Menus/Store/Teams");
			pb.teamsScreen = teams;
			// This makes nine team slots, "Team 1" to "Team 9". Each reports "ItemPressed" to
			// TeamsScreen, and each gets a FloatingTeam holding the button and its Lock and Logo
			// children.
			for (int i = 0; i < 9; i++)
			{
				UIButton b = Scenes.Labelled(teams.transform, "Team " + (i + 1), teams.gameObject, "ItemPressed");
				b.colors = new[] { Color.white, Color.grey };
				FloatingTeam ft = b.gameObject.AddComponent<FloatingTeam>();
				ft.button = b;
				ft.lockTransform = Kit.Child(b.transform, "Lock", Vector3.zero, true);
				ft.logoTransform = Kit.Child(b.transform, "Logo", Vector3.zero, true);
			}
			Scenes.Labelled(teams.transform, "Next Page", teams.gameObject, "NextPagePressed");
			Scenes.Labelled(teams.transform, "Previous Page", teams.gameObject, "PreviousPagePressed");
			teams.switchButton = Scenes.Labelled(teams.transform, "Switch", teams.gameObject, "SwitchPressed");

			UnlockScreen unlock = Kit.Screen<UnlockScreen>("Menus/Store/Unlock");
			// The unlock button calls "BuyPressed" on the teams screen, not on the UnlockScreen it
			// sits in.
			unlock.unlockButton = Scenes.Labelled(unlock.transform, "Unlock", teams.gameObject, "BuyPressed");
			unlock.costTransform = Kit.Child(unlock.transform, "Cost", Vector3.zero, true);
			unlock.costText = Kit.Text(unlock.costTransform, "Cost Text");
			unlock.requiresTransform = Kit.Child(unlock.transform, "Requires", Vector3.zero, true);
			unlock.requiresText = Kit.Text(unlock.requiresTransform, "Requires Text");

			AttributeScreen attrs = Kit.Screen<AttributeScreen>("Menus/Store/Attributes");
			attrs.nameText = Kit.Text(attrs.transform, "Name");
			string[] rows = { "Shooting", "Three Point", "Dunking", "Stealing", "Speed" };
			attrs.attributeTransforms = new Transform[rows.Length];
			for (int i = 0; i < rows.Length; i++)
			{
				Transform row = Kit.Child(attrs.transform, rows[i]);
				for (int s = 0; s < 5; s++) Kit.Child(row, "Star " + s, Vector3.zero, true);
				attrs.attributeTransforms[i] = row;
			}
			// The Info button sits under the attributes screen and reports to it, but it is stored
			// on the teams screen.
			teams.infoButton = Scenes.Labelled(attrs.transform, "Info", attrs.gameObject, "InfoPressed");

			DunkScreen dunks = Kit.Screen<DunkScreen>("Menus/Store/Dunks");
			pb.dunksScreen = dunks;
			dunks.dunkGroupTransform = Kit.Child(dunks.transform, "Dunk Group");
			for (int i = 0; i < 9; i++)
			{
				// The dunk slots follow the team slots but hang under "Dunk Group". Their Lock and
				// Logo children are not kept in any field.
				UIButton b = Scenes.Labelled(dunks.dunkGroupTransform, "Dunk " + (i + 1), dunks.gameObject, "ItemPressed");
				b.colors = new[] { Color.white, Color.grey };
				Kit.Child(b.transform, "Lock", Vector3.zero, true);
				Kit.Child(b.transform, "Logo", Vector3.zero, true);
				b.gameObject.AddComponent<FloatingItem>();
			}
			Scenes.Labelled(dunks.transform, "Next Page", dunks.gameObject, "NextPagePressed");
			Scenes.Labelled(dunks.transform, "Previous Page", dunks.gameObject, "PreviousPagePressed");
			dunks.dunkName = Kit.Text(dunks.transform, "Dunk Name");
			UnlockDunkScreen ud = Kit.Screen<UnlockDunkScreen>("Menus/Store/Unlock Dunk");
			ud.unlockButton = Scenes.Labelled(ud.transform, "Unlock", dunks.gameObject, "BuyPressed");
			// The preview button gets neither a target nor a handler name.
			ud.previewButton = Scenes.Labelled(ud.transform, "Preview", null, null);
			ud.costTransform = Kit.Child(ud.transform, "Cost", Vector3.zero, true);
			ud.costText = Kit.Text(ud.costTransform, "Cost Text");
			ud.requiresTransform = Kit.Child(ud.transform, "Requires", Vector3.zero, true);
			ud.requiresText = Kit.Text(ud.requiresTransform, "Requires Text");

			CoinScreen coins = Kit.Screen<CoinScreen>("Menus/Store/Coins");
			// Each page carries the tab bar that switches pages (Playerboard's handlers).
			foreach (StoreScreen page in new StoreScreen[] { teams, dunks, coins })
			{
				Scenes.Labelled(page.transform, "Teams Tab", p, "TeamsPressed");
				Scenes.Labelled(page.transform, "Dunks Tab", p, "DunksPressed");
				Scenes.Labelled(page.transform, "Coins Tab", p, "CoinsPressed");
			}
			pb.coinsScreen = coins;
			coins.coinText1 = Kit.Text(coins.transform, "Coins 1");
			coins.coinText2 = Kit.Text(coins.transform, "Coins 2");
			coins.coinText3 = Kit.Text(coins.transform, "Coins 3");
		}
	}
}
