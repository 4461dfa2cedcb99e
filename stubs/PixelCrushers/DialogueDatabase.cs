// Stand-in for the Dialogue System for Unity's database asset (PixelCrushers.DialogueSystem): the
// quests (items) and variables with their ids and fields (a variable's type is its "Initial Value"
// field's type), as the scene builder fills them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public enum FieldType { Text, Number, Boolean }

    [Serializable]
    public class Field
    {
        public string title;
        public string value;
        public FieldType type;
    }

    [Serializable]
    public class Asset
    {
        public int id;
        public List<Field> fields = new List<Field>();

        /// <summary>The value of the field titled "Name".</summary>
        public string Name => fields.Find(f => f.title == "Name")?.value;
    }

    [Serializable]
    public class Item : Asset { }

    [Serializable]
    public class Variable : Asset
    {
        public FieldType Type => fields.Find(f => f.title == "Initial Value")?.type ?? FieldType.Text;
    }

    public class DialogueDatabase : ScriptableObject
    {
        public List<Item> items = new List<Item>();
        public List<Variable> variables = new List<Variable>();
    }
}
