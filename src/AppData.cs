/*
 * Fixed lookup tables keyed from 1: training names, costume names, difficulty labels, a float per
 * key in kcalData, and repetition counts. Scenes read them statically. Costume keys serve as
 * labels, while CostumeControl tracks costumes by a separate zero-based position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


/// <summary>
/// マスタデータ、プレイヤデータ管理
/// </summary>
public class AppData : MonoBehaviour
{

    public static Dictionary<int, string> trainingMstData = new Dictionary<int, string>()
    {
            { 1, "腹筋運動"},
            { 2, "腕立て伏せ"},
            { 3, "背筋運動"},
            { 4, "スクワット"}
    };

    public static Dictionary<int, string> costumeMstData = new Dictionary<int, string>()
    {
            { 1, "トレーニングウェア"},
            { 2, "制服"},
            { 3, "水着"}       
    };

    public static Dictionary<int, string> trainingDifficutMstData = new Dictionary<int, string>()
    {
            { 1, "Easy"},
            { 2, "Normal"},
            { 3, "Hard"}
    };

    public static Dictionary<int, float> kcalData = new Dictionary<int, float>()
    {
            { 1, 0.56f},
            { 2, 0.42f},
            { 3, 0.53f},
            { 4, 0.42f},
    };

    public static Dictionary<int, int> trainingCountMstData = new Dictionary<int, int>()
    {
            { 1, 10},
            { 2, 30},
            { 3, 50}
    };
}
