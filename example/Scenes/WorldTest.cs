// WorldTest: a small scene for two world parts that no world scene here holds: a companion agent
// that follows its player's follow point (FollowPlayer), and kept world objects across the battle:
// a HUD that hides once the encounter's battle scene is open (DissactivateOnBattleStart) and the
// step trigger that names that scene (BattleTrigger).
using UnityEngine;
using UnityEngine.AI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static void WorldTest()
        {
            var player = Obj("Player");
            var point = Obj("Player/Follow Point");
            point.transform.localPosition = new Vector3(0, 0, -2);
            var companion = Add<FollowPlayer>("Companion", f => { f.player = player.transform; f.target = point.transform; });
            companion.gameObject.AddComponent<NavMeshAgent>().speed = 4;
            companion.transform.position = new Vector3(-6, 0, 0);

            var kept = Add<DontDestroyThisGameObject>("Kept World", d => d.TagName = "GameManager").gameObject;
            kept.tag = "GameManager";
            Add<BattleTrigger>("Kept World/BattleTrigger", b => b.CameraPosition = kept.transform).tag = "BattleTrigger";
            Add<DissactivateOnBattleStart>("Kept World/HUD");
        }
    }
}
