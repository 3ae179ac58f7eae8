/*
 * Holds one purchasable item's master data as read-only properties over private serialized fields.
 * Unity's serializers, such as JsonUtility, fill these fields by their exact snake_case names, so
 * renaming a field stops it from being read.
 */
using System;
using UnityEngine;

/// <summary>
/// お金マスターデータ
/// </summary>
[Serializable]
public class MstDataParam
{
    [SerializeField]
    private int id;                    // ID
    [SerializeField]
    private string product_code_ios;   // プロダクトコードiOS
    [SerializeField]
    private string product_code_android;   // プロダクトコードAndroid
    [SerializeField]
    private int price_ios;                 // 料金iOS
    [SerializeField]
    private int price_android;                 // 料金Android
    [SerializeField]
    private string comment;                // 説明
    /// <summary>
    /// Only 0 and 1 are described; the property returns the raw int unchanged.
    /// </summary>
    [SerializeField]
    private int get_flag;                  // 購入済みフラグ 0：未, 1：済

    public int Id                  { get { return id; } }
    public string ProductCodeIOS   { get { return product_code_ios; } }
    public string ProductCodeAndroid   { get { return product_code_android; } }
    public int PriceIOS            { get { return price_ios; } }
    public int PriceAndroid            { get { return price_android; } }
    public string Comment          { get { return comment; } }
    public int GetFlag             { get { return get_flag; } }
}
