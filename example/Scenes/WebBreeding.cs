// The web breeding scene (WebBreeding): the two parents' skill and passive lists as set in the
// inspector, the canvas listing them, the two offspring models and the Breed and Battle buttons.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the breeding scene: a WebBreeding component holding both parents' lists, the
        /// canvas that shows them, the two offspring models and the two buttons.
        /// </summary>
        static void WebBreeding()
        {
            var breeding = Add<WebBreeding>("WebBreeding");
            // Each parent gets an eight-skill list and a four-skill list drawn only from it, and
            // likewise a three-passive list and a one-passive list drawn from that.
            breeding.nBMon1SkillListTemp = new List<string> { "Ember", "Scratch", "Flame Claw", "Heat Wave", "Tackle", "Roar", "Fire Fang", "Blaze" };
            breeding.FournBMon1SkillListTemp = new List<string> { "Ember", "Flame Claw", "Tackle", "Blaze" };
            breeding.nBMon1PassiveListTemp = new List<string> { "Hot Body", "Flame Aura", "Sturdy" };
            breeding.One1PassiveListTemp = new List<string> { "Hot Body" };
            breeding.nBMon2SkillListTemp = new List<string> { "Bubble", "Splash", "Tackle", "Aqua Jet", "Mist", "Growl", "Rain Dance", "Surf" };
            breeding.FournBMon2SkillListTemp = new List<string> { "Bubble", "Tackle", "Aqua Jet", "Surf" };
            breeding.nBMon2PassiveListTemp = new List<string> { "Damp", "Swift Swim", "Sturdy" };
            breeding.One2PassiveListTemp = new List<string> { "Damp" };

            var canvas = Add<WebBreedCanvas>("Canvas");
            // The canvas and the breeding component point at each other; webBreedingCanvas takes
            // the canvas's GameObject rather than the component.
            canvas.breeding = breeding;
            breeding.webBreedCanvas = canvas;
            breeding.webBreedingCanvas = canvas.gameObject;
            canvas.prefab = Prefab("SkillRow", typeof(Text));
            // Each parent has an "All" container and an "Inherited" container, while the offspring
            // has a single container.
            canvas.skillList1 = Obj("Canvas/Parent1/All");
            canvas.skillList1a = Obj("Canvas/Parent1/Inherited");
            canvas.skillList2 = Obj("Canvas/Parent2/All");
            canvas.skillList2a = Obj("Canvas/Parent2/Inherited");
            canvas.skillList3 = Obj("Canvas/Offspring");
            canvas.monsterRand1 = Obj("Models/Offspring1");
            canvas.monsterRand2 = Obj("Models/Offspring2");
            // Breed and Battle call the breeding component's own Breed and LoadScene methods.
            Button("Canvas/Breed", breeding.Breed);
            Button("Canvas/Battle", breeding.LoadScene);
        }
    }
}
