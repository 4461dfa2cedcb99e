// The breeding scene (NBMonBreedingScene): the player's four slots, the male and female parent
// slots with their stat panels, the offspring slot, the recipe table and the species' base stats.
using UnityEngine;
using static Example.SceneKit;
using static NBMonProperties;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// NBMonBreedingScene builds the recipe, base stat and player data tables, then the slot
        /// UI, and wires BreedingFunction to them last, because it holds references to the slot
        /// objects.
        /// </summary>
        static void NBMonBreedingScene()
        {
            // The only recipe pairs a male Pyrook with a female Aquaff, the two species in player
            // slots 0 and 1 below, and names Steamlet as the offspring.
            Add<BreedingRecipe>("Breeding/Recipes", r => r.recipes = new[]
            {
                new Recipes { NBMon_Male = "Pyrook", NBMon_Female = "Aquaff", NBMon_Offspring = "Steamlet" },
            });
            // BaseStats takes defense before special attack. For example, Pyrook's 7 and 9 here
            // match its 9 special attack and 7 defense in WithEverySpecies. All three species
            // carry the same numbers in both tables. The first string is the base passive; the
            // rest are base skills.
            Add<NBMonStatsDataBase>("Breeding/StatsDataBase", d => d.NBMonBaseStatsDataBase = new[]
            {
                BaseStats("Pyrook", 20, 10, 8, 12, 7, 9, 6, "Hot Body", "Ember", "Scratch", "Flame Claw", "Heat Wave", "Smoke", "Roar", "Fire Fang", "Blaze"),
                BaseStats("Aquaff", 24, 12, 6, 8, 9, 12, 10, "Damp", "Bubble", "Splash", "Tackle", "Aqua Jet", "Mist", "Growl", "Rain Dance", "Surf"),
                BaseStats("Steamlet", 18, 14, 10, 10, 8, 11, 8, "Vapor", "Steam", "Puff", "Scald", "Fog", "Hiss", "Boil", "Geyser", "Haze"),
            });
            // Slots 0 and 1 hold the two parents. Slots 2 and 3 are empty entries whose blank
            // arrays have the same lengths as the filled ones: 8 skills, 4 unique skills and 2
            // passives. The offspring panel reads slot 2.
            Add<PlayerData>("Breeding/PlayerData", p => p.PlayerNBMonData = new[]
            {
                Mon("Pyrook", Gender.Male, level: 5, potential: 64, fertility: 2, owner: "0xA11CE",
                    skills: new[] { "Ember", "Scratch", "Flame Claw", "Heat Wave", "Smoke", "Roar", "Fire Fang", "Blaze" },
                    unique: new[] { "Inferno", "Ash Cloud", "Burn Up", "Magma" }, passives: new[] { "Hot Body", "Flame Aura" }),
                Mon("Aquaff", Gender.Female, level: 4, potential: 58, fertility: 1, owner: "0xA11CE",
                    skills: new[] { "Bubble", "Splash", "Tackle", "Aqua Jet", "Mist", "Growl", "Rain Dance", "Surf" },
                    unique: new[] { "Tidal Wave", "Whirlpool", "Brine", "Soak" }, passives: new[] { "Damp", "Swift Swim" }),
                Mon("", skills: Blank(8), unique: Blank(4), passives: Blank(2)),
                Mon("", skills: Blank(8), unique: Blank(4), passives: Blank(2)),
            });

            var slots = Add<YourNBMonSlotUI>("Canvas/PlayerSlot");
            // The slot panel is the component's own object, which breeding.PlayerSlot also points
            // at.
            slots.PlayerSlotPanel = slots.gameObject;
            slots.SlotText = Label("Canvas/PlayerSlot/SlotText");

            // Indices 0 and 1 are the same ones breeding.Male and breeding.Female use, and the
            // PlayerData entries with Gender.Male and Gender.Female.
            var male = ParentSlot("Male", 0);
            var female = ParentSlot("Female", 1);

            // The offspring panel is bound to player slot 2, the first empty entry in PlayerData.
            var offspringPanel = StatPanel("Canvas/OffspringPanel", 2);
            var offspring = Add<OffSpringNBMonSlot>("Canvas/OffspringSlot");
            offspring.OffSpringNBMon_Model = Obj("Models/Offspring");
            offspring.uIComponent = offspringPanel;
            // Pressing the offspring slot only shows its stat panel.
            Button("Canvas/OffspringSlot", () => offspringPanel.gameObject.SetActive(true));

            var breeding = Add<BreedingFunction>("Breeding/BreedingFunction");
            breeding.Male = 0;
            breeding.Female = 1;
            breeding.DebugText = Label("Canvas/DebugText");
            breeding.PlayerSlot = slots.gameObject;
            breeding.MaleObject = male.gameObject;
            breeding.FemaleObject = female.gameObject;
            // The check and breed buttons call BreedingFunction's own methods, and the buttons are
            // kept on it as checkButton and breedButton. Reset is wired but not stored.
            breeding.checkButton = Button("Canvas/Check", breeding.CheckNBMonParents);
            breeding.breedButton = Button("Canvas/Breed", breeding.Breed);
            Button("Canvas/Reset", breeding.OnResetButton);
        }

        static NBMonBaseStats BaseStats(string id, int hp, int energy, int speed, int attack, int defense, int spAttack, int spDefense,
            string passive, params string[] skills) => new NBMonBaseStats
        {
            monsterId = id, MaxHP = hp, MaxEnergy = energy, Speed = speed, Attack = attack, Defense = defense,
            SpecialAttack = spAttack, SpecialDefense = spDefense, BaseSkills = skills, BasePassive = passive,
        };

        /// <summary>A parent slot button (its int argument set in the inspector), its model and its stat panel.</summary>
        static Male_NBMonSlot ParentSlot(string name, int playerSlot)
        {
            // Both parents use the Male_NBMonSlot type and its OnSelectMaleNBMonButton handler.
            // They are told apart only by their object paths and the playerSlot index.
            var slot = Add<Male_NBMonSlot>("Canvas/" + name + "Slot");
            slot.Model = Inactive(Obj("Models/" + name));
            slot.uIComponent = StatPanel("Canvas/" + name + "Panel", playerSlot);
            // The lambda captures playerSlot, so the male button passes 0 and the female button
            // passes 1.
            Button("Canvas/" + name + "Slot", () => slot.OnSelectMaleNBMonButton(playerSlot));
            return slot;
        }

        static UIComponent StatPanel(string path, int playerSlot)
        {
            var ui = Add<UIComponent>(path);
            // NBMon_Int is the PlayerData index whose monster the panel displays.
            ui.NBMon_Int = playerSlot;
            ui.NBMon_Name = Label(path + "/Name");
            // The Left and Right buttons call this panel's own LeftButton and RightButton.
            ui.Left = Button(path + "/Left", ui.LeftButton);
            ui.Right = Button(path + "/Right", ui.RightButton);
            ui.Statistic = Obj(path + "/Statistic");
            ui.StatisticText = Label(path + "/Statistic/Text");
            ui.Potential = Obj(path + "/Potential");
            ui.PotentialText = Label(path + "/Potential/Text");
            ui.Skills = Obj(path + "/Skills");
            ui.BaseSkillText = Label(path + "/Skills/Text");
            ui.Unique = Obj(path + "/Unique");
            ui.UniqueSkillText = Label(path + "/Unique/Skills");
            ui.PassiveSkillText = Label(path + "/Unique/Passives");
            return ui;
        }
    }
}
