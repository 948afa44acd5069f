/*
 * Defines a ScriptableObject asset holding a serializable list of enemy entries, each with a name,
 * a float hp and an int point.
 */
using UnityEngine;
using System.Collections.Generic;

public class Entity_EnemyData : ScriptableObject
{
    public List<Param> param = new List<Param>();

    [System.Serializable]
    public class Param{
        public string name; //データ名
		public float hp; //hp
        public int point; //得点
    }
}
