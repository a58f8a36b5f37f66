using UnityEngine;
using System.Collections.Generic;

public class CSymbol : MonoBehaviour
{
    public ESymbolType SymbolType;
    public Sprite BonusIconOnReel;
    public Sprite BonusIconOnHUD;
    public List<int> Costs;                    //pay for n symbols on a line at index n - 1, negative where n pays nothing

    public ESymbolType GetSymbolType()
    {
        return SymbolType;
    }

    public Sprite GetBonusIconOnReel()
    {
        return BonusIconOnReel;
    }

    public Sprite GetBonusIconOnHUD()
    {
        return BonusIconOnHUD;
    }

    /// <summary>
    /// _Count is 1-based, so GetCost(2) reads Costs[1]. A count of 0 or one beyond Costs.Count
    /// throws.
    /// </summary>
    public int GetCost(int _Count)
    {
        return Costs[_Count - 1];
    }
}
