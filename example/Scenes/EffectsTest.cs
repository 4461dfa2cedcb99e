// EffectsTest: a small scene holding the battle's screen effects and UI helpers with the kept
// managers: the special-attack tint, a battle button's hover help (with its sound), the menu
// selector toggles, the CFX effect lifetimes with their demo camera, and the cursor setting.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the effects test scene. The shared managers come first because the next line
        /// reaches into them. Then comes the post-process volume, whose tint manager the battle
        /// manager takes, followed by the UI helpers, the CFX objects and the cursor.
        /// </summary>
        static void EffectsTest()
        {
            GameManager();
            // Relies on GameManager() having created the Music Manager child just above. It adds
            // one sound, "Button 1", paired with the value 0.3.
            Obj("GameManager/Music Manager").GetComponent<MusicManager>().sfxDatas.AddRange(Sounds(("Button 1", 0.3f)));
            var camera = Obj("Main Camera", typeof(Camera));
            // Tagged so that Camera.main finds this camera.
            camera.tag = "MainCamera";

            var volume = Add<Volume>("PostProcess");
            volume.profile = ScriptableObject.CreateInstance<VolumeProfile>();
            // The profile is created in code and holds only a Vignette and a WhiteBalance
            // override.
            volume.profile.Add<Vignette>();
            volume.profile.Add<WhiteBalance>();
            // The tint manager shares the PostProcess object with the volume and starts from an
            // intensity of 0.2. The battle manager receives it below as its AzureVolume.
            var tint = Add<BeautifyShaderManager>("PostProcess", b => { b.Volume = volume; b.DefaultIntensityValue = 0.2f; });
            Add<BattleManager>("Battle Manager", m =>
            {
                // The music component is marked battle-only and given the main camera's transform
                // as its battle camera position.
                m.ThisMusic = Add<PlayThisMusic>("Battle Manager", p => { p.BattleOnly = true; p.BattleCameraPosition = camera.transform; });
                m.AzureVolume = tint;
            });

            var skill = Button("Battle Canvas/Skill Button");
            Add<GeneralButtonBehavior>("Battle Canvas/Skill Button", g =>
            {
                g.ThisObjectButton = skill;
                // The description object starts inactive, and the button behaviour holds the text
                // meant for it.
                g.DescriptionObject = Inactive(Obj("Battle Canvas/Description"));
                g.DescriptionText = Label("Battle Canvas/Description/Text");
                g.ThisButtonDescription = "Use one of this NBMon's skills.";
            });

            // Both toggles work the same way: clicking the menu entry calls toggleSelector, and
            // its selector image starts inactive through the Selector helper.
            var toggle = Add<MenuSelectorToggle>("Menu/Team", t => t.Selector = Selector("Menu/Team/Selector"));
            Button("Menu/Team", toggle.toggleSelector);
            var simple = Add<MenuSelectorToggleSimple>("Menu/Items", t => t.Selector = Selector("Menu/Items/Selector"));
            Button("Menu/Items", simple.toggleSelector);

            Add<CFX_InspectorHelp>("Effects", h => { h.Title = "Effects"; h.HelpText = "Looped fire stops, bursts clean up."; });
            Add<ParticleSystem>("Effects/Looped Fire", p => p.loop = true);
            // The looped particle system gets an effect duration of 1 and, on the next line, a
            // demo translation of (0, 0, 2).
            Add<CFX_AutoStopLoopedEffect>("Effects/Looped Fire", s => s.effectDuration = 1);
            Add<CFX_Demo_Translate>("Effects/Looped Fire", t => t.translation = new Vector3(0, 0, 2));
            Add<CFX_AutoRotate>("Effects/Spinner", r => r.rotation = new Vector3(0, 90, 0));
            // The Burst parent carries the component named for removing it once it has no
            // children. Its Spark child has a particle duration of 1 and its own auto-destruct
            // component.
            Add<CFX_AutodestructWhenNoChildren>("Effects/Burst");
            Add<ParticleSystem>("Effects/Burst/Spark", p => p.duration = 1);
            Add<CFX_AutoDestructShuriken>("Effects/Burst/Spark");
            // The demo camera is placed at (0, 2, -10) and rotates around the Effects object.
            Add<CFX_Demo_RotateCamera>("Demo Camera", c => c.rotationCenter = Obj("Effects").transform).transform.position = new Vector3(0, 2, -10);

            var cursor = Add<UtilityCursor>("Cursor");
            // All three cursor flags are set to true.
            Set(cursor, "cursorVisible", true);
            Set(cursor, "cursorUnlocked", true);
            Set(cursor, "triggerOnStart", true);
        }

        /// <summary>
        /// Each selector is an Image with the "Selector" sprite, and its game object is returned
        /// inactive.
        /// </summary>
        static GameObject Selector(string path) => Inactive(Add<UnityEngine.UI.Image>(path, i => i.sprite = Sprite("Selector")).gameObject);
    }
}
