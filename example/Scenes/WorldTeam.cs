// The world side of the NBMon menu (MiniIsland): the team panel on the HUD (PlayerCanvasManager,
// MonsterLabelNotInBattle; PlayerCanvasAndSystem is on the player's "Canvas & System") and the menu
// scene's sounds in the kept music manager. SelnoRia is the same world with the session bootstrap
// (PlayFabLogin_SelnoRia) that signs in when no session is open, then loads the team and items into
// the NBMon menu's objects and has PlayFabQuest restore the quest save. The menu's opener is the
// "NBMonInventory" object (World.cs); the team and bag are the player's data kept in GameManager.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static partial void TeamPanel()
        {
            var team = MenuData.PlayerData<TeamManager>("PlayerTeam");

            // The team panel: the HUD's team button opens it, a slot shows that member.
            const string panel = "Canvas/Player Canvas";
            var canvas = Add<PlayerCanvasManager>(panel, p =>
            {
                p.ThisObjectCanvas = Add<Canvas>(panel);
                p.TeamCanvasParent = Inactive(Obj(panel + "/Team"));
            });
            canvas.TeamCanvasCloseButton = Button(panel + "/Team/Close", () => canvas.ToggleTeamCanvasManagerParent(false)).gameObject;
            Button("Canvas/HUD/Team Button", () => canvas.ToggleTeamCanvasManagerParent(true));
            Add<MonsterLabelNotInBattle>(panel + "/Team", t =>
            {
                t.MonsterLabel = MonsterLabel(panel + "/Team/Label");
                t.ThisPlayerInformation = team.gameObject;
                t.NBMonTeamButtons = new List<Button>();
                for (int i = 0; i < 4; i++)
                {
                    int slot = i;
                    var button = Button($"{panel}/Team/Slot{i}", () => t.RefreshUIButton(slot));
                    button.interactable = false;
                    t.NBMonTeamButtons.Add(button);
                }
            });

            // The menu scene plays its music and sounds through the kept music manager.
            var music = Obj("GameManager/Music Manager").GetComponent<MusicManager>();
            music.musicDatas.AddRange(Sounds(("NBMonUICanvasLobby", 120f)));
            music.sfxDatas.AddRange(Sounds(("Button 1", 0.5f), ("Button 2", 0.5f), ("Button 3", 0.5f), ("Button 4", 0.5f),
                ("CancelButton", 0.5f), ("Hover", 0.5f), ("Equip", 0.5f), ("Release", 0.5f)));
        }

        static void SelnoRia()
        {
            MiniIsland();
            var team = MenuData.PlayerData<TeamManager>("PlayerTeam");
            // The session bootstrap (PlayFabQuest is the quest area's, WorldQuests.cs), and the quest of
            // the dialogue database whose saved state the test account holds.
            var database = Obj("QuestManager").GetComponent<QuestManager>().DialogueDatabase;
            database.items.Add(Quest(101, "Welcome Back", "Elder", "Elder", "Visit the elder on the hill.", "Talk to the elder."));
            Add<PlayFabLogin_SelnoRia>("PlayFabLogin", p =>
            {
                p.PlayerTeam = team;
                p.StellaPC = MenuData.PlayerData<TeamManager>("StellaPC");
                p.BlockChainPC = MenuData.PlayerData<TeamManager>("StellaBlockChainPC");
            });
        }
    }
}
