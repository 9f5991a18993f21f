/*
 * Plain serializable structs that hold warrior group and class settings, with no behaviour of
 * their own. A group names a warrior and stores a classIndex, a level cap and a buff drop string.
 * A class nests attribute weights, multipliers and a list of elemental attack grid patterns. Each
 * struct carries its own groupToggled flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace WarriorConfig
{
    [Serializable]
    public struct WarriorGroupData
    {
        public bool groupToggled;
        public string warriorName;
        public int classIndex;
        public int levelCap;
        public string buffDrop;
    }

    [Serializable]
    public struct WarriorClassData
    {
        public bool groupToggled;
        public bool twoHanded;
        public bool elementalAttacksToggled;
        public string id;
        public EnemyHandler enemyHandler;
        public int basePoints;
        public int attackRange;
        public AttributeWeights weights;
        public Multipliers multipliers;
        /// <summary>
        /// Assigning a class struct copies the nested structs, but this List and each pattern's
        /// gridPoints stay shared references.
        /// </summary>
        public List<ElementalAttackData> elementalAttackPatterns;
    }

    [Serializable]
    public struct AttributeWeights
    {
        public bool groupToggled;
        public int STR, SKL, CRG, WIS;
    }

    [Serializable]
    public struct Multipliers
    {
        public bool groupToggled;
        public float hate;
        public float health;
        public float movement;
        public float physicalDamage;
        public float elementalDamage;
        public float level2elemental;
        public float level3elemental;
    }

    [Serializable]
    public struct ElementalAttackData
    {
        public bool groupToggled;
        public List<Vector2> gridPoints;
        public bool CanFlipPattern;
    }

}
