/*
 * ScriptableObject describing a store purchase: cost, currency type, category, display name, icon
 * and a unique id.
 */
using UnityEngine;

[System.Serializable]
public class MicrotransactionData : ScriptableObject, IAbstractStorageDataClass
{
  [AbstractStorageField] public int CurrencyCost;
  public Texture2D Icon;

  [AbstractStorageField] public long UniqueAssetId;

  [AbstractStorageField] public string DisplayName;

  [AbstractStorageField] public StoreCategoryId Category;

  [AbstractStorageField] public StoreCurrencyId CurrencyType;

  void Reset ()
  {
    // Unity calls Reset when the asset is created or reset in the editor; the id is built from the
    // current local time as a binary long.
    UniqueAssetId = System.DateTime.Now.ToBinary();
  }
}
