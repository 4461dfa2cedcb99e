// The realm portal (EarthPortal): the realm list with its panel, the arrows that step through it,
// the globe, and the transition that enters the chosen realm's scene.
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.Video;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the realm portal. One inventory object feeds both the currency display and the
        /// realm manager. The transition needs the realm manager and the sound manager, so it is
        /// created last, and the panel's enter button is bound only after the transition exists.
        /// </summary>
        static void EarthPortal()
        {
            // Kept so the transition below can receive this sound manager's game object.
            var sound = Add<MMSoundManager>("MMSoundManager");
            var inventory = Add<PlayerInventoryData>("Player Inventory");
            // Each currency label and its feedback component sit on the same object, one pair each
            // for REC, RES and energy.
            Add<CoinShardEnergyUI>("Canvas/Currency", c =>
            {
                c.inventory = inventory;
                Set(c, "REC", Label("Canvas/Currency/REC"));
                Set(c, "RES", Label("Canvas/Currency/RES"));
                Set(c, "energy", Label("Canvas/Currency/Energy"));
                Set(c, "RECFeedback", Add<MMFeedbacks>("Canvas/Currency/REC"));
                Set(c, "RESFeedback", Add<MMFeedbacks>("Canvas/Currency/RES"));
                Set(c, "EnergyFeedback", Add<MMFeedbacks>("Canvas/Currency/Energy"));
            });

            var globe = Obj("Globe/Earth");
            Add<GlobeRotate>("Globe", g => Set(g, "globeObject", globe));
            // List order is index order: 0 is Pondry Hills, 1 is Ember Peak and 2 is Sky Isle,
            // matching the scene names given to the transition below. Costs not passed stay 0.
            // Pondry Hills costs 10 energy, Ember Peak costs 500 RES, and Sky Isle costs 20 REC
            // and 30 energy.
            var realms = new List<RealmData>
            {
                Realm("Pondry Hills", "Open", "Grassy hills by the sea.", new Vector3(0, 40, 0), energy: 10),
                Realm("Ember Peak", "Closed", "A volcano still asleep.", new Vector3(20, 150, 0), res: 500),
                Realm("Sky Isle", "Closed", "Islands above the clouds.", new Vector3(-30, 260, 0), rec: 20, energy: 30),
            };

            const string panel = "Canvas/Realm Panel";
            var ui = Add<RealmUI>(panel);
            // Each pair gives a RealmUI field name and its label's child name. For example,
            // ("currentRealmPositionText", "Position") sets that field to the label at
            // "Canvas/Realm Panel/Position".
            foreach (var (field, name) in new[] { ("title", "Title"), ("reward", "Reward"), ("description", "Description"), ("status", "Status"),
                         ("realmType", "Realm Type"), ("gateRank", "Gate Rank"), ("currentRealmPositionText", "Position") })
                Set(ui, field, Label(panel + "/" + name));
            Set(ui, "videoPlayer", Add<VideoPlayer>(panel + "/Video"));
            // For "RES", this sets enterRESObject to the object at "Cost/RES" and enterRESCost to
            // the label at "Cost/RES/Value". The strings' case must match the field names.
            foreach (var cost in new[] { "Energy", "RES", "REC" })
            {
                Set(ui, "enter" + cost + "Object", Obj(panel + "/Cost/" + cost));
                Set(ui, "enter" + cost + "Cost", Label(panel + "/Cost/" + cost + "/Value"));
            }
            Set(ui, "openRealmBox", Obj(panel + "/Open Box"));
            Set(ui, "closedRealmBox", Obj(panel + "/Closed Box"));

            var manager = Add<RealmManager>("RealmManager", m => m.realmDatas = realms);
            Set(manager, "realmUIContainer", ui);
            Set(manager, "playerInventoryData", inventory);

            var navigator = Add<RealmNavigator>("Canvas/Navigator");
            Add<CanvasGroup>("Canvas/Navigator/Left");
            Add<CanvasGroup>("Canvas/Navigator/Right");
            // The arrows pass their direction as the strings "Left" and "Right". Each button's
            // object already carries the CanvasGroup added on the lines above.
            Set(navigator, "leftButton", Button("Canvas/Navigator/Left", () => navigator.ChangeIndex("Left")).gameObject);
            Set(navigator, "rightButton", Button("Canvas/Navigator/Right", () => navigator.ChangeIndex("Right")).gameObject);

            var volume = Add<Volume>("Global Volume");
            // The profile is created at run time rather than loaded from an asset, so it holds
            // only the Bloom component added next.
            volume.profile = ScriptableObject.CreateInstance<VolumeProfile>();
            volume.profile.Add<UnityEngine.Rendering.Universal.Bloom>();
            var transition = Add<GeneralTransitionAPI>("GeneralTransitionAPI", t =>
            {
                t.UCanvasBattleStart = BattleStartCanvas("Canvas/Transition", volume);
                t.RealmManager = manager;
                t.MMSoundManagerObject = sound.gameObject;
                t.LoadingText = Label("Canvas/Transition/Loading Text/Text", "Entering ");
                // Entries line up with the realms list by index. Entering Pondry Hills loads
                // "SelnoRia", Ember Peak loads "EmberPeak" and Sky Isle loads "SkyIsle". A new
                // realm needs a scene name at the same position.
                t.SceneName = new List<string> { "SelnoRia", "EmberPeak", "SkyIsle" };
            });
            // Bound here rather than with the other panel fields because it calls
            // transition.EnterRealm, which exists only once the transition has been added.
            Set(ui, "clickButton", Button(panel + "/Open Box/Enter", transition.EnterRealm));
        }

        /// <summary>
        /// Each realm becomes a RealmData object under "Realms/" followed by its title. Costs left
        /// out default to 0, and the video clip is a new clip named after the title.
        /// </summary>
        static RealmData Realm(string title, string status, string description, Vector3 globe, int energy = 0, int res = 0, int rec = 0)
            => Add<RealmData>("Realms/" + title, r =>
            {
                r.title = title;
                r.status = status;
                r.description = description;
                r.globeRotation = globe;
                r.videoClip = new VideoClip { name = title };
                r.enterEnergyCost = energy;
                r.enterRESCost = res;
                r.enterRECCost = rec;
            });
    }
}
